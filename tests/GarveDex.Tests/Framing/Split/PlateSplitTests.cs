/*
 * Tests how plates are lengthened and split. SplitPlateStartEndLengthener reads end lengthening
 * from plate parameters and picks its rule from the global frame host type, which each test sets
 * and restores in finally. NearSplitBetweenRowsFixer shortens a split that lies too close to a
 * split of the row below. MinimalLengthOfLastPlateSplitter places automatic splits along a wall's
 * top plate so that no last piece is shorter than the minimal length.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

public class PlateSplitTests
{
    private static Element Plate(params Parameter[] parameters)
    {
        var plate = new Document().Add(new Element { Category = new Category(BuiltInCategory.OST_StructuralFraming) });
        foreach (var parameter in parameters)
            plate.AddParameter(parameter);
        return plate;
    }

    private static Parameter Length(string name, double value) => new Parameter(new InternalDefinition(name), StorageType.Double, value);

    [Fact]
    public void ARoofPlateReachesPastItsEndByItsLengtheningLessHalfItsFlangeAtAButtConnectionAndTheGap()
    {
        // FRAME_HOST_TYPE is static, so the old value is put back in finally for other tests.
        var previous = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;
        try
        {
            var butt = Plate(Length("Lengthen_End", 2), Length("End_Flange", 0.5), Length("End_Gap", 0.1),
                new Parameter(new InternalDefinition("Butt_Connection"), StorageType.Integer, 1));
            var extended = Plate(Length("Lengthen_End", 2), Length("End_Flange", 0.5), Length("End_Gap", 0.1),
                new Parameter(new InternalDefinition("End_Extension"), StorageType.Integer, 1));

            // With a butt connection the end reaches 2 − 0.5 / 2 − 0.1 = 1.65; with End_Extension
            // instead, half the flange is added: 2 + 0.25 − 0.1 = 2.15.
            Assert.Equal(1.65, new SplitPlateStartEndLengthener(butt).GetEndLengthen(), 6);
            Assert.Equal(2.15, new SplitPlateStartEndLengthener(extended).GetEndLengthen(), 6);
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = previous;
        }
    }

    [Fact]
    public void AWallPlateReachesPastItsEndsByItsStartAndEndExtensions()
    {
        var previous = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Wall;
        try
        {
            // On a wall the built-in START_EXTENSION and END_EXTENSION give the lengthening, and a
            // Lengthen_End of 5 has no effect.
            var plate = Plate(new Parameter(BuiltInParameter.START_EXTENSION, StorageType.Double, 0.3),
                new Parameter(BuiltInParameter.END_EXTENSION, StorageType.Double, 0.7), Length("Lengthen_End", 5));

            var lengthener = new SplitPlateStartEndLengthener(plate);

            Assert.Equal(0.3, lengthener.GetStartLengthen(), 6);
            Assert.Equal(0.7, lengthener.GetEndLengthen(), 6);
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = previous;
        }
    }

    /// <summary>
    /// A split plane facing X through (x, 0, 0), so its position along the plate is just x.
    /// </summary>
    private static SegmentSplitInfo SplitAt(double x)
    {
        return new SegmentSplitInfo { SplitPlane = new FrameDatumPlane(null, Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(x, 0, 0))) };
    }

    [Fact]
    public void ASplitNearerThanOneAndAHalfLengtheningsToTheRowBelowIsShortenedInstead()
    {
        var fixer = new NearSplitBetweenRowsFixer(new FrameVectorBase { LeftToRight = XYZ.BasisX });
        var settings = new AutoSplitSettings { SplitLengthening = 1 };
        var near = SplitAt(11.2);
        var far = SplitAt(20);

        // Near, at 11.2, lies 1.2 past the row below's split at 10, which is less than 1.5 ×
        // SplitLengthening 1 = 1.5, so it gets an end lengthening of −1.5. Far, at 20, is 10 from
        // both 10 and 30 and gets no data.
        fixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(new List<SegmentSplitInfo> { near, far }, new List<SegmentSplitInfo> { SplitAt(10), SplitAt(30) }, settings);

        var data = near.GetSplitLengtheningData();
        Assert.Equal(LengthenEndType.End, data.LengthenEnds);
        Assert.Equal(-1.5, data.LengthenEnd, 6);
        Assert.Null(far.GetSplitLengtheningData());
    }
    [Fact]
    public void AnAutoSplitThatWouldLeaveTheLastPieceShorterThanTheMinimalLengthMovesBackToLeaveIt()
    {
        var previous = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Wall;
        try
        {
            var doc = new Document();
            var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            var plate = doc.Add(new FamilyInstance { UniqueId = "plate", Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 9), new XYZ(10, 0, 9))) });
            var vectors = FrameVectors.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ);
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonWallFrameInfo { FrameV = vectors } };
            frame.CommonWallFrameInfo.ToolsSettings.MaximumLegthOfTimber = 4;
            // Timber may be at most 4 long with no split lengthening, and a split piece must be at
            // least 3.
            frame.CommonWallFrameInfo.ToolsSettings.MaximumLegthOfTimberSplitLenthen = 0;
            frame.CommonWallFrameInfo.ToolsSettings.MaximumLengthOfTimberForTopCoverBottomPad = 4;
            frame.CommonWallFrameInfo.ToolsSettings.MinimumLegthOfTimberSplit = 3;
            var segment = new TopProfileSegment { UID = "top", ProfileCurve = new ProfileCurve(Line.CreateBound(new XYZ(0, 0, 9), new XYZ(10, 0, 9))) };
            // Registers the plate as the top segment's framing beam, so the splitter finds it.
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(plate, null));
            frame.TopLeftProfileSegmentGroup.Segments.Add(segment);
            var manager = WallFramingManager.GetFrameManager(new FramingHost(wall) { Fv = vectors }, frame);

            var splits = new MinimalLengthOfLastPlateSplitter(manager).CalculateAutoSplitsOfPlates();

            // Splits every 4 would fall at 4 and 8, leaving a last piece of 2, which is below 3;
            // the second split therefore moves back to 7, leaving a last piece of 3.
            Assert.Equal(new[] { 4.0, 7.0 }, splits.Select(x => System.Math.Round(x.SplitPlane.FramePlane.Origin.X, 6)));
            // Both splits carry the SplitTop setting.
            Assert.All(splits, x => Assert.True(x.GetSettingBool(SettingsConstants.SplitTop)));
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = previous;
        }
    }
}
