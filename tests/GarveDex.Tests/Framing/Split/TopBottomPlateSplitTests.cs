/*
 * Checks how top and bottom plate splits are computed, stored on the frame and removed. One test
 * calls the split manager directly on a hand-built wall frame. The others run the split or delete
 * commands through `Core` on a floor framed by the layer fixture. `Beam` stores stud info tying
 * each added member to its wall, and `Beams` builds a profile curve that refers to those members
 * by unique id in the given order. Split settings are read back from the frame's `SplitsOfFrame`
 * after each run.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Tests.Framing.Engine;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

public class TopBottomPlateSplitTests
{
    /// <summary>
    /// Model from the coping tests, used as the document that the beams and walls are added to.
    /// </summary>
    private readonly GarveDex.Tests.SortAndCope.CopingModel _model = new();

    /// <summary>
    /// Adds a member along the given line and persists stud info on it with the wall's unique id,
    /// inside a model change.
    /// </summary>
    private FamilyInstance Beam(Wall wall, XYZ start, XYZ end)
    {
        var beam = _model.Document.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(start, end)) });
        using (new ModelChange(beam.Document))
            StudInfo.PersistOn(beam, wall.UniqueId, string.Empty);
        return beam;
    }

    /// <summary>
    /// The list order sets the index of each beam in the profile curve, and a plate's number in a
    /// split follows that index.
    /// </summary>
    private static ProfileCurve Beams(params Element[] beams)
    {
        var curve = new ProfileCurve();
        foreach (var beam in beams) curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = beam.UniqueId });
        return curve;
    }

    /// <summary>
    /// The frame runs along +X, so distances along the wall grow with x. Timber and top cover
    /// limits are both 5, and splits lengthen their pieces by 0.25.
    /// </summary>
    private static CommonWallFrameInfo Info()
    {
        var info = new CommonWallFrameInfo { StartToEndDirection = new GarveDex.Revit.Extentions.Serialization.XYZ(XYZ.BasisX) };
        info.ToolsSettings.MaximumLegthOfTimber = 5;
        info.ToolsSettings.MaximumLegthOfTimberSplitLenthen = 0.25;
        info.ToolsSettings.MaximumLengthOfTimberForTopCoverBottomPad = 5;
        return info;
    }

    [Fact]
    public void ATopCoverSplitIsNumberedAfterTheTopPlatesUnderIt()
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var stud = Beam(wall, new XYZ(4, 0, 0), new XYZ(4, 0, 3));
        var cover = Beam(wall, new XYZ(0, 0, 3.2), new XYZ(10, 0, 3.2));
        // The top segment holds two plates, at heights 3 and 3.1, and the top cover above them is
        // at 3.2.
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = Info(),
            TopLeftProfileSegmentGroup = { Segments = [new TopProfileSegment { UID = "top", ProfileCurve = Beams(Beam(wall, new XYZ(0, 0, 3), new XYZ(10, 0, 3)), Beam(wall, new XYZ(0, 0, 3.1), new XYZ(10, 0, 3.1))) }] },
            TopCover = { Segments = [new TopProfileSegment { UID = "top", ProfileCurve = Beams(cover) }] },
        };

        new TopBottomPlateSplitManager().Split(new FramingHost(wall), frame, stud, cover);

        var split = Assert.Single(frame.SplitsOfFrame.Splits);
        Assert.True(split.GetSettingBool(SettingsConstants.SplitTop));
        // With the two top plates taking numbers 0 and 1, the cover above them is numbered 2.
        Assert.Equal(2, split.GetSettingInt(SettingsConstants.PlateNumber));
    }

    [Fact]
    public void APickedStudSplitsThePickedTopPlateAndTheSplitIsStoredOnTheFrame()
    {
        using var layers = new FrameLayersTests();
        var studs = layers.FrameJoists(c =>
        {
            // A second block item of count 2 gives the top plate two layers, so `FramingBeams[1]`
            // below is the upper of the two.
            c.TopPlateSettings.Block.Definition.Items.Add(new CustomJoinItem { JoinItemDefinition = new JoinItemDefinition { Count = 2, Width = 0.3 } });
            c.DefaultWallFrame.ToolsSettings.MaximumLegthOfTimberSplitLenthen = 0.25;
        });
        var doc = layers._model.Document;
        var floor = layers._floor;
        var upperPlate = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor)).TopLeftProfileSegmentGroup.Segments.Single()
            .ProfileCurve.FramingBeamsMngr.FramingBeams[1].GetBeam(doc);
        var selection = layers._model.UiApp.ActiveUIDocument.Selection;
        // The stud is picked first and the plate second, the order in which the command reads its
        // picks.
        selection.AddPick(new XYZ(4, 1, 0.4), studs[2].Id);
        selection.AddPick(new XYZ(6, 5.8, 0.4), upperPlate.Id);
        var core = new Core { UiApp = layers._model.UiApp, Action = nameof(cSplitTopBottomPlate), TransactionName = nameof(cSplitTopBottomPlate) };

        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        var split = Assert.Single(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor)).SplitsOfFrame.Splits);
        Assert.Equal(SplitReasons.TopBottomPlateSplit, split.SplitReason);
        Assert.Equal(SplitPlateTypes.OneWithNumber, split.SplitPlateType);
        Assert.True(split.GetSettingBool(SettingsConstants.SplitTop));
        // The upper plate sits at index 1, so its split is stored with plate number 1.
        Assert.Equal(1, split.GetSettingInt(SettingsConstants.PlateNumber));
        Assert.True(split.GetSetting(SettingsConstants.SplitingStudUID, out string studUid));
        Assert.Equal(studs[2].UniqueId, studUid);
        // The lengthening of 0.25 set in the configuration ends up on the split's lengthening
        // data.
        Assert.Equal(0.25, split.GetSplitLengtheningData().LengthenEnd, 6);
    }

    /// <summary>
    /// Builds a plate split that flags the given side, the top or the bottom key, as true and
    /// carries a plate number.
    /// </summary>
    private static SegmentSplitInfo PlateSplit(string side, int plateNumber)
    {
        var split = new SegmentSplitInfo { SplitReason = SplitReasons.TopBottomPlateSplit };
        split.Settings.Add(side, true);
        split.Settings.Add(SettingsConstants.PlateNumber, plateNumber);
        return split;
    }

    [Fact]
    public void DeletingTheSplitsOfASelectedBottomPlateKeepsTheTopPlatesSplitsAndResetsItsLengthening()
    {
        using var layers = new FrameLayersTests();
        layers.FrameJoists();
        var floor = layers._floor;
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor));
        var plate = frame.BottomLeftProfileSegmentGroup.Segments.Single().ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(layers._model.Document);
        // The bottom plate starts out lengthened by 0.25, so the test can see the deletion reset
        // it.
        plate.AddParameter(new Parameter(new InternalDefinition(GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END), StorageType.Double, 0.25));
        // One split is stored for each side with the same plate number 0, so only the side flag
        // tells them apart.
        frame.SplitsOfFrame.Splits = [PlateSplit(SettingsConstants.SplitBottom, 0), PlateSplit(SettingsConstants.SplitTop, 0)];
        // The splits are persisted on the floor so that the command reads them from storage, not
        // from this in-memory frame.
        using (new ModelChange(floor.Document))
            frame.PersistOn(new FramingHost(floor), frame.LayerInfo.MainLayer);
        layers._model.UiApp.ActiveUIDocument.Selection.SetElementIds([plate.Id]);
        var core = new Core { UiApp = layers._model.UiApp, Action = nameof(cDeleteTopBottomPlateSplits), TransactionName = nameof(cDeleteTopBottomPlateSplits) };

        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        var kept = Assert.Single(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor)).SplitsOfFrame.Splits);
        Assert.True(kept.GetSettingBool(SettingsConstants.SplitTop));
        // After the deletion the bottom plate's lengthen-end parameter is back to 0.
        Assert.Equal(0, plate.LookupParameter(GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END).AsDouble());
    }
}
