/*
 * Tests how the round cut parser reads drill cuts on a beam 10 long, 0.5 wide and 1 high. It tells
 * a hole that goes through from one with a bottom, and it rejects cuts that are not round or lie
 * at an end. `Beam` gives the bounding planes of the beam, `Circle` gives the hole outline with
 * radius 0.1, and `Faces` wraps a solid's faces as the parser's cut faces. A separate test checks
 * how the dimension face analyzer measures the length and width lines of a face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Common;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using GarveDex.GeometryAnalyzer.GeometryParsers.PartParsers;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Xunit;

namespace GarveDex.Tests.GeometryAnalyzer;

/// <summary>
/// A beam 10 long (X), 0.5 wide (Y) and 1 high (Z), drilled from its top at (5, 0.2).
/// </summary>
public class DrillCutParsingTests
{
    static readonly XYZ HoleCenter = new XYZ(5, 0.2, 0);

    /// <summary>
    /// The planes come in pairs for the x ends, the z top and bottom, and the y sides, with their
    /// normals pointing outward.
    /// </summary>
    static ParsedSheat Beam() => new ParsedSheat(null)
    {
        BP = new BoundingPlanes(
            Plane.CreateByNormalAndOrigin(-XYZ.BasisX, XYZ.Zero), Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(10, 0, 0)),
            Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 1)), Plane.CreateByNormalAndOrigin(-XYZ.BasisZ, XYZ.Zero),
            Plane.CreateByNormalAndOrigin(-XYZ.BasisY, XYZ.Zero), Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 0.5, 0)))
    };

    /// <summary>
    /// Two half arcs make one closed circle of radius 0.1, so the hole's diameter is 0.2.
    /// </summary>
    static List<Curve> Circle(XYZ center) => new List<Curve>
    {
        Arc.Create(center, 0.1, 0, Math.PI, XYZ.BasisX, XYZ.BasisY),
        Arc.Create(center, 0.1, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY)
    };

    static List<FaceInfo> Faces(Solid solid) => solid.Faces.Cast<Face>().Select(f => new FaceInfo(f)).ToList();

    [Fact]
    public void AHoleThroughTheBeamIsARoundOpeningMeasuredFromStartAndSides()
    {
        var rectangle = new List<Curve>
        {
            Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 0.5, 0)),
            Line.CreateBound(new XYZ(10, 0.5, 0), new XYZ(0, 0.5, 0)), Line.CreateBound(new XYZ(0, 0.5, 0), XYZ.Zero)
        };
        // The circle is an inner loop of the beam's outline, so the extrusion has a hole through
        // its full height of 1.
        var beamSolid = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(rectangle), CurveLoop.Create(Circle(HoleCenter)) }, XYZ.BasisZ, 1);
        var cut = new CutInfo { Position = CutPosition.TopSide, CutFaces = Faces(beamSolid).FindAll(f => f.F is CylindricalFace) };

        var drill = (DrillCut)Assert.Single(new RoundCutParserGeneral().Calculate(Beam(), cut));

        Assert.Equal(CutType.RoundOpening, drill.Type);
        Assert.True(drill.InsertionPoint.IsAlmostEqualTo(new XYZ(5, 0.2, 1)));
        Assert.Equal(5, drill.DistanceFromStart1, 6);
        Assert.Equal(0.2, drill.CrossMeas1, 6);
        // The centre is 0.2 from the side at y 0, which leaves 0.5 - 0.2 = 0.3 to the opposite
        // side.
        Assert.Equal(0.3, drill.CrossMeas1Op, 6);
        Assert.Equal(1, drill.Depth, 6);
        Assert.Equal(0.2, drill.Diameter, 6);
    }

    [Fact]
    public void AHoleWithABottomIsARoundHoleAsDeepAsItsBottom()
    {
        // The hole volume runs from z 0.6 to 1.0, so it ends 0.4 below the top.
        var holeVolume = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(Circle(new XYZ(5, 0.2, 0.6))) }, XYZ.BasisZ, 0.4);
        var faces = Faces(holeVolume);
        var cut = new CutInfo
        {
            Position = CutPosition.TopSide,
            CutFaces = faces.FindAll(f => f.F is CylindricalFace || f.N.IsAlmostEqualTo(-XYZ.BasisZ))
        };

        var drill = (DrillCut)Assert.Single(new RoundCutParserGeneral().Calculate(Beam(), cut));

        Assert.Equal(CutType.RoundHole, drill.Type);
        Assert.Equal(0.4, drill.Depth, 6);
        Assert.Equal(0.6, drill.DepthPoint.Z, 6);
    }

    [Fact]
    public void TheWidthLineOfAFaceCrossesItAtTheMiddleOfItsLength()
    {
        var beamSolid = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 0.5, 0)),
            Line.CreateBound(new XYZ(10, 0.5, 0), new XYZ(0, 0.5, 0)), Line.CreateBound(new XYZ(0, 0.5, 0), XYZ.Zero)
        }) }, XYZ.BasisZ, 1);
        var top = Faces(beamSolid).Single(f => f.N.IsAlmostEqualTo(XYZ.BasisZ)).F;

        // The analyzer's results are swapped so that its length line is the longer side of the
        // face.
        var analyzer = FaceAnalyzerForDimensions.Create(top).Analyze().SwapForBiggerLength();

        Assert.Equal(10, analyzer.GetLengthLine().Length, 6);
        Assert.Equal(0.5, analyzer.GetWidthLine().Length, 6);
        // Evaluating the width line at the normalized parameter 0.5 gives the middle of the face
        // at (5, 0.25, 1).
        Assert.True(analyzer.GetWidthLine().Evaluate(0.5, true).IsAlmostEqualTo(new XYZ(5, 0.25, 1)));
    }

    [Fact]
    public void CutsThatAreNotRoundOrAreAtAnEndGiveNoDrill()
    {
        var block = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(new XYZ(4, 0, 0.8), new XYZ(6, 0, 0.8)), Line.CreateBound(new XYZ(6, 0, 0.8), new XYZ(6, 0.5, 0.8)),
            Line.CreateBound(new XYZ(6, 0.5, 0.8), new XYZ(4, 0.5, 0.8)), Line.CreateBound(new XYZ(4, 0.5, 0.8), new XYZ(4, 0, 0.8))
        }) }, XYZ.BasisZ, 0.2);
        // The notch is a rectangular block from x 4 to 6 at the top of the beam; it has no
        // cylindrical faces, so no drill is found.
        var notch = new CutInfo { Position = CutPosition.TopSide, CutFaces = Faces(block) };
        Assert.Empty(new RoundCutParserGeneral().Calculate(Beam(), notch));

        var hole = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(Circle(HoleCenter)) }, XYZ.BasisZ, 1);
        // The same round faces as a through hole give no drill when the cut is placed at the left
        // end, not on the top.
        var atEnd = new CutInfo { Position = CutPosition.Left, CutFaces = Faces(hole).FindAll(f => f.F is CylindricalFace) };
        Assert.Empty(new RoundCutParserGeneral().Calculate(Beam(), atEnd));
    }
}
