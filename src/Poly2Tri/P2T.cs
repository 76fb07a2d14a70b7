namespace Poly2Tri
{

    /// <summary>
    /// Static entry points for triangulation. Every overload ends in the DTSweep algorithm.
    /// </summary>
    public static class P2T
    {
        private static TriangulationAlgorithm _defaultAlgorithm;

        /// <summary>
        /// Triangulate each polygon of a polygon set
        /// </summary>
        public static void Triangulate(PolygonSet ps)
        {
            // Each polygon is triangulated separately with its own fresh context.
            foreach (var p in ps.Polygons)
            {
                Triangulate(p);
            }
        }

        /// <summary>
        /// Triangulate a polygon using default algorithm
        /// </summary>
        public static void Triangulate(Polygon p)
        {
            Triangulate(_defaultAlgorithm, p);
        }

        /// <summary>
        /// Triangulate a constrained point set using default algorithm
        /// </summary>
        public static void Triangulate(ConstrainedPointSet cps)
        {
            Triangulate(_defaultAlgorithm, cps);
        }

        /// <summary>
        /// Triangulate a point set using default algorithm
        /// </summary>
        public static void Triangulate(PointSet ps)
        {
            Triangulate(_defaultAlgorithm, ps);
        }

        /// <summary>
        /// Create a triangulation context
        /// </summary>
        public static TriangulationContext CreateContext(TriangulationAlgorithm algorithm)
        {
            // The algorithm argument is ignored, and a DTSweepContext is always built.
            return new DTSweepContext();
        }

        /// <summary>
        /// Triangulate a previously created context with appropriate algorithm context
        /// </summary>
        public static void Triangulate(TriangulationAlgorithm algorithm, ITriangulatable t)
        {
            var tcx = CreateContext(algorithm);

            // The context must be prepared with the input before sweeping.
            tcx.PrepareTriangulation(t);
            Triangulate(tcx);
        }

        /// <summary>
        /// Triangulate a previously created context with appropriate algorithm
        /// </summary>
        public static void Triangulate(TriangulationContext tcx)
        {
            // Any context that is not a DTSweepContext throws InvalidCastException here.
            DTSweep.Triangulate((DTSweepContext) tcx);
        }

        public static void Warmup()
        {

        }
    }

}
