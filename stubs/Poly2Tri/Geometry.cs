// Stand-in for the Poly2Tri library: its point and triangle types.
namespace Poly2Tri
{
    /// <summary>
    /// A point in the plane, as input to and corner of the triangulation.
    /// </summary>
    public class TriangulationPoint
    {
        public TriangulationPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// One triangle of a result, its corners counter-clockwise.
    /// </summary>
    public class DelaunayTriangle
    {
        public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            this.Points = new[] { a, b, c };
        }

        public TriangulationPoint[] Points { get; private set; }
    }
}
