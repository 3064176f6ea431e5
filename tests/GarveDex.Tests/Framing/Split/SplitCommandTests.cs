using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

/// <summary>
/// Walls 10 long along X (each at its own y) framed by hand: a stud at 2, 4, 6 and 8 from z 0 to 3, a top plate at
/// z 3 and a nogging at z 1.5 along the whole wall; timber at most 4 long.
/// </summary>
public class SplitCommandTests
{
    private readonly CopingModel _model = new();

    private FamilyInstance Beam(Wall wall, XYZ start, XYZ end)
    {
        var beam = _model.Document.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(start, end)) });
        StudInfo.PersistOn(beam, wall.UniqueId, string.Empty);
        return beam;
    }

    private static ProfileCurve Beams(params Element[] beams)
    {
        var curve = new ProfileCurve();
        foreach (var beam in beams) curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = beam.UniqueId });
        return curve;
    }

    private (Wall Wall, FamilyInstance[] Studs, FamilyInstance Nogging) Framed(double y, bool splitNoggingAtStud = true, double studHeight = 3)
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(10, y, 0))) });
        var studs = new[] { 2.0, 4, 6, 8 }.Select(x => Beam(wall, new XYZ(x, y, 0), new XYZ(x, y, studHeight))).ToArray();
        var nogging = Beam(wall, new XYZ(0, y, 1.5), new XYZ(10, y, 1.5));
        var info = new CommonWallFrameInfo { StartToEndDirection = new GarveDex.Revit.Extentions.Serialization.XYZ(XYZ.BasisX), FrameV = new FramingHost(wall).Fv };
        info.ToolsSettings.MaximumLegthOfTimber = 4;
        info.ToolsSettings.MaximumNoggingCutLength = 4.5;
        info.ToolsSettings.MaximumLegthOfTimberSplitLenthen = 0;
        info.ToolsSettings.MaximumLengthOfTimberForTopCoverBottomPad = 4;
        info.ToolsSettings.SplitNoggingAtStud = splitNoggingAtStud;
        info.ToolsSettings.SplitStudGap = 0.1;
        new TotalFrame
        {
            CommonWallFrameInfo = info,
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = studs.Select(x => new VerticalFrameSegment { UID = x.UniqueId, ProfileCurve = Beams(x) }).ToList() }],
            TopLeftProfileSegmentGroup = { Segments = [new TopProfileSegment { UID = "top", ProfileCurve = Beams(Beam(wall, new XYZ(0, y, 3), new XYZ(10, y, 3))) }] },
            NoggingManagers = new NoggingManagers { Managers = [new NoggingsManager { Noggings = [new HorizontalFrameSegment { UID = "row", ProfileCurve = Beams(nogging) }] }] },
        }.PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        return (wall, studs, nogging);
    }

    private Result Run(string action)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    private static TotalFrame Frame(Wall wall) => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall));

    private static double[] Xs(System.Collections.Generic.IEnumerable<SegmentSplitInfo> splits, bool heights = false) => splits
        .Select(x => x.GetSetting(SettingsConstants.SplitPoint, out GarveDex.Revit.Extentions.Serialization.XYZ p) ? p.GetXYZ() : null)
        .Select(x => System.Math.Round(heights ? x.Z : x.X, 6)).ToArray();

    [Fact]
    public void AutoSplittingPlatesSplitsThePickedFramesPlatesByTheTimberLengthAndAllFramesOnlyAnew()
    {
        var (picked, studs, _) = Framed(0);
        var (other, _, _) = Framed(20);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(studs[0].Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitTopBottomPlates)));
        var splits = Frame(picked).SplitsOfFrame.Splits;
        Assert.Equal(2, splits.Count);
        Assert.All(splits, x => Assert.True(x.GetSettingBool(SettingsConstants.SplitTop)));
        Assert.Empty(Frame(other).SplitsOfFrame.Splits);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesTopBottomPlates)));
        Assert.Equal(2, Frame(picked).SplitsOfFrame.Splits.Count);
        Assert.Equal(2, Frame(other).SplitsOfFrame.Splits.Count);
    }

    [Fact]
    public void AutoSplittingNoggingsSplitsThemAtTheFarthestStudWithinTheCutLengthOrAtThatLengthWhereNotAtStuds()
    {
        var (picked, studs, _) = Framed(0);
        var (other, _, _) = Framed(20, splitNoggingAtStud: false);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(studs[0].Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitNoggings)));
        var atStuds = Frame(picked).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits;
        Assert.Equal(new[] { 4.0, 8 }, Xs(atStuds));
        Assert.Equal(new[] { studs[1].UniqueId, studs[3].UniqueId }, atStuds.Select(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) ? uid : null));
        Assert.Empty(Frame(other).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesNoggings)));
        Assert.Equal(new[] { 4.0, 8 }, Xs(Frame(picked).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits));
        Assert.Equal(new[] { 4.5, 9 }, Xs(Frame(other).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits));
    }

    [Fact]
    public void SplittingANoggingAtAPickedStudStoresTheSplitOnTheNoggingWhereTheStudCrossesIt()
    {
        var (wall, studs, nogging) = Framed(0);
        var selection = _model.UiApp.ActiveUIDocument.Selection;
        selection.AddPick(new XYZ(6, 0, 1), studs[2].Id);
        selection.AddPick(new XYZ(3, 0, 1.5), nogging.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cSplitNogging)));

        var split = Assert.Single(Frame(wall).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);
        Assert.Equal(new[] { 6.0 }, Xs([split]));
        Assert.Equal((0, 0), (split.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager), split.GetSettingInt(SettingsConstants.NoggingNumber)));
        Assert.True(split.GetSetting(SettingsConstants.SplitingStudUID, out string studUid));
        Assert.Equal(studs[2].UniqueId, studUid);
    }

    [Fact]
    public void AutoSplittingStudsSplitsEachStudLongerThanTheTimberLengthWithTheFramesGapAndDeletingTakesOnlyTheSelectedStuds()
    {
        var (wall, studs, _) = Framed(0, studHeight: 10);
        var (other, otherStuds, _) = Framed(20, studHeight: 3);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(studs[0].Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitStud)));
        var splits = Frame(wall).SplitsOfFrame.StudSplits.Splits;
        Assert.Equal(8, splits.Count);
        Assert.Equal(new[] { 4.0, 8 }, Xs(splits.Where(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) && uid == studs[1].UniqueId), heights: true));
        Assert.All(splits, x => Assert.True(x.GetSetting(SettingsConstants.SplitStudGap, out double gap) && gap == 0.1));
        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesStuds)));
        Assert.Empty(Frame(other).SplitsOfFrame.StudSplits.Splits);

        _model.UiApp.ActiveUIDocument.Selection.SetElementIds([studs[0].Id, studs[1].Id]);
        Assert.Equal(Result.Succeeded, Run(nameof(cPromptToDeleteStudSplit)));
        Assert.Equal(4, Frame(wall).SplitsOfFrame.StudSplits.Splits.Count);
        Assert.DoesNotContain(Frame(wall).SplitsOfFrame.StudSplits.Splits, x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) && uid == studs[1].UniqueId);
    }

    [Theory]
    [InlineData(nameof(cPromtToSplitStud))]
    [InlineData(nameof(cSplitNogging))]
    [InlineData(nameof(cAutoSplitStud))]
    public void APickOfAnElementOfTheWrongKindIsRefusedAndTheCommandEndsCancelledWithNothingChanged(string action)
    {
        var (wall, _, nogging) = Framed(0, studHeight: 10);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(new XYZ(3, 0, 1.5), action == nameof(cAutoSplitStud) ? wall.Id : nogging.Id);

        Assert.Equal(Result.Cancelled, Run(action));

        var frame = Frame(wall);
        Assert.Empty(frame.SplitsOfFrame.StudSplits.Splits);
        Assert.Empty(frame.NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);
    }
}
