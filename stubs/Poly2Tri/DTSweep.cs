// Stand-in for the Poly2Tri library: the triangulation context and the DTSweep algorithm. Polygons are
// triangulated by ear clipping, point sets by a left-to-right sweep along their hull.
using System.Collections.Generic;
using System.Linq;

namespace Poly2Tri
{
    /// <summary>
    /// The algorithms there are; P2T always uses DTSweep.
    /// </summary>
    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    /// <summary>
    /// The input of one triangulation run.
    /// </summary>
    public abstract class TriangulationContext
    {
        public ITriangulatable Triangulatable { get; private set; }

        /// <summary>
        /// Takes the input and drops the triangles of an earlier run.
        /// </summary>
        public virtual void PrepareTriangulation(ITriangulatable t)
        {
            this.Triangulatable = t;
            t.Triangles.Clear();
        }
    }

    /// <summary>
    /// The context DTSweep runs on.
    /// </summary>
    public class DTSweepContext : TriangulationContext
    {
    }

    /// <summary>
    /// Fills the prepared input's Triangles: a polygon gets n - 2 triangles inside its outline, a point
    /// set triangles covering its convex hull.
    /// </summary>
    public static class DTSweep
    {
        public static void Triangulate(DTSweepContext tcx)
        {
            ITriangulatable input = tcx.Triangulatable;
            if (input is Polygon)
            {
                ClipEars(input.Points, input.Triangles);
            }
            else
            {
                Sweep(input.Points, input.Triangles);
            }
        }

        #region polygon

        private static void ClipEars(IList<TriangulationPoint> outline, IList<DelaunayTriangle> triangles)
        {
            List<TriangulationPoint> ring = new List<TriangulationPoint>(outline);
            if (SignedArea(ring) < 0)
            {
                ring.Reverse();
            }
            while (ring.Count > 3)
            {
                int n = ring.Count;
                int ear = FindEar(ring);
                triangles.Add(new DelaunayTriangle(ring[(ear + n - 1) % n], ring[ear], ring[(ear + 1) % n]));
                ring.RemoveAt(ear);
            }
            triangles.Add(new DelaunayTriangle(ring[0], ring[1], ring[2]));
        }

        /// <summary>
        /// A convex corner of the counter-clockwise ring whose triangle holds no other corner.
        /// </summary>
        private static int FindEar(List<TriangulationPoint> ring)
        {
            int n = ring.Count;
            for (int i = 0; i < n; i++)
            {
                TriangulationPoint a = ring[(i + n - 1) % n];
                TriangulationPoint b = ring[i];
                TriangulationPoint c = ring[(i + 1) % n];
                if (Cross(a, b, c) <= 0)
                {
                    continue;
                }
                bool empty = true;
                foreach (TriangulationPoint p in ring)
                {
                    if (p != a && p != b && p != c && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0)
                    {
                        empty = false;
                        break;
                    }
                }
                if (empty)
                {
                    return i;
                }
            }
            // Only flat corners are left (the rest of the ring is a line): any one may go.
            return 0;
        }

        private static double SignedArea(List<TriangulationPoint> ring)
        {
            double twice = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                TriangulationPoint p = ring[i];
                TriangulationPoint q = ring[(i + 1) % ring.Count];
                twice += p.X * q.Y - q.X * p.Y;
            }
            return twice / 2;
        }

        #endregion polygon

        #region point set

        /// <summary>
        /// Takes the points from left to right, keeping the lower and upper hull chains; each hull edge
        /// the new point sees from outside closes a triangle with it.
        /// </summary>
        private static void Sweep(IList<TriangulationPoint> points, IList<DelaunayTriangle> triangles)
        {
            List<TriangulationPoint> lower = new List<TriangulationPoint>();
            List<TriangulationPoint> upper = new List<TriangulationPoint>();
            TriangulationPoint last = null;
            foreach (TriangulationPoint p in points.OrderBy(point => point.X).ThenBy(point => point.Y))
            {
                if (last != null && last.X == p.X && last.Y == p.Y)
                {
                    continue;
                }
                last = p;
                Advance(lower, p, 1, triangles);
                Advance(upper, p, -1, triangles);
            }
        }

        private static void Advance(List<TriangulationPoint> chain, TriangulationPoint p, int side, IList<DelaunayTriangle> triangles)
        {
            while (chain.Count >= 2 && side * Cross(chain[chain.Count - 2], chain[chain.Count - 1], p) < 0)
            {
                TriangulationPoint a = chain[chain.Count - 2];
                TriangulationPoint b = chain[chain.Count - 1];
                triangles.Add(side > 0 ? new DelaunayTriangle(b, a, p) : new DelaunayTriangle(a, b, p));
                chain.RemoveAt(chain.Count - 1);
            }
            chain.Add(p);
        }

        #endregion point set

        /// <summary>
        /// Twice the signed area of a, b, c: positive when they turn counter-clockwise.
        /// </summary>
        private static double Cross(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }
    }
}
