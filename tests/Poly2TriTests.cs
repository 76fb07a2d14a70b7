using System;
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using Xunit;

/// <summary>
/// The triangulation library's entry point on a polygon.
/// </summary>
public class Poly2TriTests
{
    [Fact]
    public void ConcavePolygonGivesNMinusTwoTrianglesCoveringItsArea()
    {
        // A U shape: a 3 x 3 square with a 1 x 2 notch cut from the top, area 7.
        double[] xy = { 0, 0, 3, 0, 3, 3, 2, 3, 2, 1, 1, 1, 1, 3, 0, 3 };
        List<TriangulationPoint> points = new List<TriangulationPoint>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            points.Add(new TriangulationPoint(xy[i], xy[i + 1]));
        }
        Polygon polygon = new Polygon(points);

        P2T.Triangulate(polygon);

        Assert.Equal(points.Count - 2, polygon.Triangles.Count);
        double area = polygon.Triangles.Sum(t => Math.Abs((t.Points[1].X - t.Points[0].X) * (t.Points[2].Y - t.Points[0].Y)
            - (t.Points[1].Y - t.Points[0].Y) * (t.Points[2].X - t.Points[0].X)) / 2);
        Assert.Equal(7.0, area, 9);
    }
}
