/*
 * Tests line-to-line and line-to-plane intersections on simple lines along the axes, covering
 * crossings, misses, parallel and collinear cases, and whether bounds are respected.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using Xunit;

namespace GarveDex.Tests.Geometry;

public class IntersectionUtilsTests
{
    [Fact]
    public void CrossingBeamLinesOverlapAtOnePointWhileShortOrParallelOnesAreDisjoint()
    {
        var main = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
        var joist = Line.CreateBound(new XYZ(4, -2, 0), new XYZ(4, 2, 0));

        // The joist crosses the main line at x 4, so one point comes back, at (4, 0, 0).
        Assert.Equal(SetComparisonResult.Overlap, IntersectionUtils.GetIntersections(main, joist, out List<XYZ> points));
        Assert.True(points[0].IsAlmostEqualTo(new XYZ(4, 0, 0)));

        var shortJoist = Line.CreateBound(new XYZ(4, 1, 0), new XYZ(4, 2, 0));
        Assert.Equal(SetComparisonResult.Disjoint, IntersectionUtils.GetIntersections(main, shortJoist, out _));
        // The short joist stops at y 1, so the bound lines miss, but the unbound lines still meet
        // at x 4.
        Assert.NotNull(IntersectionUtils.GetLinesIntersectionPoint(main, shortJoist, CurveToCurveIntersectionType.Unbound));

        var parallel = Line.CreateBound(new XYZ(0, 1, 0), new XYZ(10, 1, 0));
        Assert.Equal(SetComparisonResult.Disjoint, IntersectionUtils.GetIntersections(main, parallel, out _));
        // A collinear segment from 2 to 3 lies inside the main line, which gives a subset, not an
        // overlap.
        Assert.Equal(SetComparisonResult.Subset, IntersectionUtils.GetIntersections(main, Line.CreateBound(new XYZ(2, 0, 0), new XYZ(3, 0, 0)), out _));
    }

    [Fact]
    public void PlaneIsCrossedOnlyWithinABoundLine()
    {
        var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(5, 0, 0));
        // The line from the origin to (10, 1) reaches x 5 halfway, at y 0.5.
        Assert.True(IntersectionUtils.CurvePlaneIntersection(Line.CreateBound(XYZ.Zero, new XYZ(10, 1, 0)), plane).IsAlmostEqualTo(new XYZ(5, 0.5, 0)));
        Assert.Null(IntersectionUtils.CurvePlaneIntersection(Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)), plane));
        // The line ends at x 4, before the plane at x 5, so it is crossed only when the last
        // argument allows going beyond the bound.
        Assert.NotNull(IntersectionUtils.CurvePlaneIntersection(Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)), plane, true));
    }
}
