// Stand-in for the Poly2Tri library: what can be triangulated (point sets, polygons, polygon sets).
using System;
using System.Collections.Generic;

namespace Poly2Tri
{
    /// <summary>
    /// Input of a triangulation: its points, and the triangles it gets.
    /// </summary>
    public interface ITriangulatable
    {
        IList<TriangulationPoint> Points { get; }

        IList<DelaunayTriangle> Triangles { get; }
    }

    /// <summary>
    /// Loose points; triangulated, they cover their convex hull.
    /// </summary>
    public class PointSet : ITriangulatable
    {
        private readonly List<TriangulationPoint> points;
        private readonly List<DelaunayTriangle> triangles = new List<DelaunayTriangle>();

        public PointSet(IList<TriangulationPoint> points)
        {
            this.points = new List<TriangulationPoint>(points);
        }

        public IList<TriangulationPoint> Points
        {
            get { return this.points; }
        }

        public IList<DelaunayTriangle> Triangles
        {
            get { return this.triangles; }
        }
    }

    /// <summary>
    /// A point set that may carry constraint edges; no caller gives any, so it is triangulated as its
    /// points.
    /// </summary>
    public class ConstrainedPointSet : PointSet
    {
        public ConstrainedPointSet(IList<TriangulationPoint> points) : base(points)
        {
        }
    }

    /// <summary>
    /// A simple polygon: its points in order around the outline, either way round.
    /// </summary>
    public class Polygon : PointSet
    {
        public Polygon(IList<TriangulationPoint> points) : base(points)
        {
            if (points.Count < 3)
            {
                throw new ArgumentException("A polygon needs at least 3 points.", "points");
            }
        }
    }

    /// <summary>
    /// Polygons triangulated one by one.
    /// </summary>
    public class PolygonSet
    {
        private readonly List<Polygon> polygons = new List<Polygon>();

        public IEnumerable<Polygon> Polygons
        {
            get { return this.polygons; }
        }
    }
}
