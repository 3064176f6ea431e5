/*
 * Tests the vector, angle, curve and projection helpers on unit axis vectors and short lines. The
 * checks cover matching direction either way, folding angles, reversing curves, and bounded versus
 * perpendicular projection.
 */
using System;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using Xunit;

namespace GarveDex.Tests.Geometry;

public class VectorAndCurveUtilsTests
{
    [Fact]
    public void ParallelTestsTellSameDirectionFromAnySide()
    {
        Assert.True(VectorUtils.IsVectorsEqualAnySide(XYZ.BasisX, XYZ.BasisX.Negate()));
        Assert.False(VectorUtils.IsVectorsEqual(XYZ.BasisX, XYZ.BasisX.Negate()));
        Assert.True(VectorUtils.IsVectorsPerpendicular(XYZ.BasisX, XYZ.BasisZ));
        // Y lies on the left of X when seen about Z, and -Y does not.
        Assert.True(VectorUtils.isOnTheLeftByPlane(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ));
        Assert.False(VectorUtils.isOnTheLeftByPlane(XYZ.BasisX, XYZ.BasisY.Negate(), XYZ.BasisZ));
    }

    [Fact]
    public void AngleOnPlaneFoldsToTheSmallerWayRoundOnlyWhenAsked()
    {
        // Going from X to -Y about Z is three quarters of a turn; with the first flag set it folds
        // to the smaller angle of π/2.
        Assert.Equal(3 * Math.PI / 2, AngleUtils.GetAngleOnPlane(XYZ.BasisX, XYZ.BasisY.Negate(), XYZ.BasisZ, false, false, false), 9);
        Assert.Equal(Math.PI / 2, AngleUtils.GetAngleOnPlane(XYZ.BasisX, XYZ.BasisY.Negate(), XYZ.BasisZ, true, false, false), 9);
        // Opposite vectors give 0 when the second flag is set.
        Assert.Equal(0, AngleUtils.GetAngleOnPlane(XYZ.BasisX, XYZ.BasisX.Negate(), XYZ.BasisZ, false, true, false), 9);
    }

    [Fact]
    public void CurveGoesTheAskedWayAndProjectionsTakeBoundsIntoAccount()
    {
        var line = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
        var reversed = CurveUtils.MakeCurveGoDirection(line, XYZ.BasisX.Negate());
        Assert.True(reversed.GetEndPoint(0).IsAlmostEqualTo(new XYZ(4, 0, 0)));
        // A curve that already goes the asked way comes back as the same instance, not a copy.
        Assert.Same(line, CurveUtils.MakeCurveGoDirection(line, XYZ.BasisX));

        var beyond = new XYZ(6, 3, 0);
        // The bounded projection clamps to the line's end at (4, 0, 0), while the perpendicular
        // one lands at x 6, beyond the end.
        Assert.True(ProjectionUtils.GetPointProjected(line, beyond).IsAlmostEqualTo(new XYZ(4, 0, 0)));
        Assert.True(ProjectionUtils.GetPointProjectedPerpendicular(line, beyond).IsAlmostEqualTo(new XYZ(6, 0, 0)));
        Assert.False(PointUtils.IsPointInBoundLimits(beyond, line));
        // The lines do not overlap along x, yet their distance is still the offset of 2 between
        // them.
        Assert.Equal(2.0, CurveUtils.GetDistanceBetweenParallelLines(line, Line.CreateBound(new XYZ(9, 2, 0), new XYZ(10, 2, 0))), 9);
    }
}
