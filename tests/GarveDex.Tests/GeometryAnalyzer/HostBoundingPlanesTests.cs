/*
 * Tests how host elements are framed. A floor gets bounding planes built from its solid, and the
 * result is kept for that floor; a wall and a ceiling get frame vectors. Each test builds an
 * in-memory Document, adds solids made by Box, and asserts distances and directions.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Providers.FrameVectorsProviders;
using GarveDex.GeometryAnalyzer.Services;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Xunit;

namespace GarveDex.Tests.GeometryAnalyzer;

public class HostBoundingPlanesTests
{
    /// <summary>
    /// Extrudes an x by y rectangle, with its corner on the Z axis at elevation z, upward by
    /// height, so the solid spans z to z + height.
    /// </summary>
    static Solid Box(double x, double y, double z, double height) => GeometryCreationUtilities.CreateExtrusionGeometry(new[]
    {
        CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(new XYZ(0, 0, z), new XYZ(x, 0, z)), Line.CreateBound(new XYZ(x, 0, z), new XYZ(x, y, z)),
            Line.CreateBound(new XYZ(x, y, z), new XYZ(0, y, z)), Line.CreateBound(new XYZ(0, y, z), new XYZ(0, 0, z))
        })
    }, XYZ.BasisZ, height);

    [Fact]
    public void AFloorIsBoundedByItsTopAndBottomFacesSeenFromAboveAndKeptForTheNextCall()
    {
        var floor = new Document().Add(new Floor());
        floor.Geometry.Add(Box(4, 3, 0, 0.3));
        var pv = new PositionVectors(new FloorFrameVectorsProvider().Provide(floor));
        var calculator = new HostObjectBoundingPlanesCalculator(null);

        var bp = calculator.Provide(floor, pv);

        // Box(4, 3, 0, 0.3) is a 4 by 3 slab 0.3 thick, so the left and right planes lie 4 apart,
        // bottom and top 3 apart, and back and front 0.3 apart.
        Assert.Equal(4, bp.Left.DistanceTo(bp.Right.Origin), 6);
        Assert.Equal(3, bp.Bottom.DistanceTo(bp.Top.Origin), 6);
        Assert.Equal(0.3, bp.Back.DistanceTo(bp.Front.Origin), 6);
        Assert.True(bp.Front.Normal.IsAlmostEqualTo(XYZ.BasisZ));
        // The centre line ends on the right plane at x 4, halfway across y (1.5) and halfway
        // through the thickness (0.15).
        Assert.True(bp.CenterL.GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, 1.5, 0.15)));
        // The second call gives back the same instance, so the planes are kept for the same floor.
        Assert.Same(bp, calculator.Provide(floor, pv));
    }

    [Fact]
    public void AWallIsSeenFromItsExteriorAndLevelCeilingsAlongTheirOwnAxes()
    {
        var doc = new Document();
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0))) });
        var fv = new GeneralHostObjectFrameVectorsProvider().Provide(wall);
        // A wall drawn from the origin along +X faces +Y; seen from that side, left to right runs
        // toward -X.
        Assert.True(fv.Normal.IsAlmostEqualTo(XYZ.BasisY));
        Assert.True(fv.BottomToTop.IsAlmostEqualTo(XYZ.BasisZ));
        Assert.True(fv.LeftToRight.IsAlmostEqualTo(-XYZ.BasisX));

        var ceiling = doc.Add(new Ceiling());
        ceiling.Geometry.Add(Box(4, 3, 2.7, 0.1));
        var ceilingFv = new CeilingFrameVectorsProvider().Provide(ceiling);
        // The ceiling is seen from below, so its normal is -Z, and its left to right axis lies
        // flat.
        Assert.True(ceilingFv.Normal.IsAlmostEqualTo(-XYZ.BasisZ));
        Assert.Equal(0, ceilingFv.LeftToRight.DotProduct(XYZ.BasisZ), 9);
    }
}
