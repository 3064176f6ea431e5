/*
 * Checks offsetting an opening's profile. Each side moves outward by its offset along the wall's
 * directions. Unless only curves are to be moved, the sides are lengthened or shortened so they
 * meet the moved top and bottom again.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class OpeningProfileOffsetTests
{
    /// <summary>
    /// Left to right is +X and bottom to top is +Z, so the profile below lies in the XZ plane.
    /// </summary>
    private static readonly FrameVectorBase Wall = new() { LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ, Normal = XYZ.BasisY.Negate() };

    private static ProfileCurveModel Opening() => new()
    {
        BottomCurves = [Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0))],
        TopCurves = [Line.CreateBound(new XYZ(0, 0, 2), new XYZ(4, 0, 2))],
        LeftSideCurves = [Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0, 2))],
        RightSideCurves = [Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 0, 2))],
    };

    /// <summary>
    /// Flattens a curve's two end points into six coordinates, rounded to nine places so exact
    /// comparison works.
    /// </summary>
    private static double[] Ends(Curve c)
        => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }.SelectMany(p => new[] { p.X, p.Y, p.Z }).Select(v => System.Math.Round(v, 9)).ToArray();

    [Fact]
    public void AnOpeningsProfileGrowsByItsOffsetsAndItsSidesMeetTopAndBottomAgain()
    {
        var profile = Opening();

        ProfileCurveModelOffseter.OffsetProfileCurveModel(profile, new OpeningOffsets { TopOffset = 0.5, BottomOffset = 0.25, LeftOffset = 1, RightOffset = 1 }, Wall);

        // Left offset 1 moves the left side from x 0 to -1; bottom 0.25 and top 0.5 stretch it
        // from z -0.25 to 2.5.
        Assert.Equal([-1, 0, -0.25, -1, 0, 2.5], Ends(profile.LeftSideCurves.Single()));
        Assert.Equal([5, 0, -0.25, 5, 0, 2.5], Ends(profile.RightSideCurves.Single()));
        Assert.Equal([-1, 0, 2.5, 5, 0, 2.5], Ends(profile.TopCurves.Single()));
        Assert.Equal([-1, 0, -0.25, 5, 0, -0.25], Ends(profile.BottomCurves.Single()));

        var onlyMoved = Opening();
        // OnlyOffsetCurves moves curves without re-trimming: the top rises to 2.5 but keeps x 0 to
        // 4, and the left side moves to -1 but keeps z 0 to 2.
        ProfileCurveModelOffseter.OffsetProfileCurveModel(onlyMoved, new OpeningOffsets { TopOffset = 0.5, LeftOffset = 1, OnlyOffsetCurves = true }, Wall);

        Assert.Equal([0, 0, 2.5, 4, 0, 2.5], Ends(onlyMoved.TopCurves.Single()));
        Assert.Equal([-1, 0, 0, -1, 0, 2], Ends(onlyMoved.LeftSideCurves.Single()));
    }
}
