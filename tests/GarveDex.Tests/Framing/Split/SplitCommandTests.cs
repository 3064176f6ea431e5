using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Tests.Framing.Engine;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

/// <summary>
/// Floors 10 long along X framed by cFrameWall (<see cref="FramedFloor"/>), the second from x 20: joists 5.7 long, rim
/// plates 10 long and a row of noggings at y 1.5 across the bays; timber at most 4 long.
/// </summary>
public class SplitCommandTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();
    private readonly CopingModel _model;

    public SplitCommandTests() => _model = _layers._model;

    public void Dispose() => _layers.Dispose();

    private (Floor Floor, FamilyInstance[] Studs, FamilyInstance Nogging) Framed(double x, bool splitNoggingAtStud = true)
    {
        var floor = x == 0 ? _layers._floor : _layers.NewFloor((FloorType)_model.Document.GetElement(_layers._floor.GetTypeId()), x);
        var studs = _layers.FrameJoists(c =>
        {
            var tools = c.DefaultWallFrame.ToolsSettings;
            tools.MaximumLegthOfTimber = 4;
            tools.MaximumNoggingCutLength = 4.5;
            tools.MaximumLegthOfTimberSplitLenthen = 0;
            tools.MaximumLengthOfTimberForTopCoverBottomPad = 4;
            tools.SplitNoggingAtStud = splitNoggingAtStud;
            tools.SplitStudGap = 0.1;
            c.NoggingsConfiguration.Noggings.Add(new NoggingInfo { InsertNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) { Number = 1, Offset = 1.35 } });
        }, floor);
        var nogging = Frame(floor).NoggingManagers.Managers.Single().Noggings.Single().ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document);
        return (floor, studs, (FamilyInstance)nogging);
    }

    private Result Run(string action)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    private static TotalFrame Frame(Floor floor) => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor));

    private static double[] Xs(System.Collections.Generic.IEnumerable<SegmentSplitInfo> splits, bool alongJoist = false) => splits
        .Select(x => x.GetSetting(SettingsConstants.SplitPoint, out GarveDex.Revit.Extentions.Serialization.XYZ p) ? p.GetXYZ() : null)
        .Select(x => System.Math.Round(alongJoist ? x.Y : x.X, 6)).ToArray();

    [Fact]
    public void AutoSplittingPlatesSplitsThePickedFramesPlatesByTheTimberLengthAndAllFramesOnlyAnew()
    {
        var (picked, studs, _) = Framed(0);
        var (other, _, _) = Framed(20);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(studs[0].Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitTopBottomPlates)));
        var splits = Frame(picked).SplitsOfFrame.Splits;
        Assert.Equal(4, splits.Count);
        Assert.Equal(2, splits.Count(x => x.GetSettingBool(SettingsConstants.SplitTop)));
        Assert.Empty(Frame(other).SplitsOfFrame.Splits);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesTopBottomPlates)));
        Assert.Equal(4, Frame(picked).SplitsOfFrame.Splits.Count);
        Assert.Equal(4, Frame(other).SplitsOfFrame.Splits.Count);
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
        Assert.Equal(new[] { studs[2].UniqueId, studs[4].UniqueId }, atStuds.Select(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) ? uid : null));
        Assert.Empty(Frame(other).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesNoggings)));
        Assert.Equal(new[] { 4.0, 8 }, Xs(Frame(picked).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits));
        Assert.Equal(new[] { 24.65, 29.15 }, Xs(Frame(other).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits));
    }

    [Fact]
    public void SplittingANoggingAtAPickedStudStoresTheSplitOnTheNoggingWhereTheStudCrossesIt()
    {
        var (floor, studs, nogging) = Framed(0);
        var selection = _model.UiApp.ActiveUIDocument.Selection;
        selection.AddPick(new XYZ(6, 1, 0.4), studs[3].Id);
        selection.AddPick(new XYZ(3, 1.5, 0.4), nogging.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cSplitNogging)));

        var split = Assert.Single(Frame(floor).NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);
        Assert.Equal(new[] { 6.0 }, Xs([split]));
        Assert.Equal((0, 0), (split.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager), split.GetSettingInt(SettingsConstants.NoggingNumber)));
        Assert.True(split.GetSetting(SettingsConstants.SplitingStudUID, out string studUid));
        Assert.Equal(studs[3].UniqueId, studUid);
    }

    [Fact]
    public void AutoSplittingStudsSplitsEachStudLongerThanTheTimberLengthWithTheFramesGapAndDeletingTakesOnlyTheSelectedStuds()
    {
        var (floor, studs, _) = Framed(0);
        var (other, _, _) = Framed(20);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(studs[0].Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitStud)));
        var splits = Frame(floor).SplitsOfFrame.StudSplits.Splits;
        Assert.Equal(6, splits.Count);
        Assert.Equal(new[] { 4.15 }, Xs(splits.Where(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) && uid == studs[1].UniqueId), alongJoist: true));
        Assert.All(splits, x => Assert.True(x.GetSetting(SettingsConstants.SplitStudGap, out double gap) && gap == 0.1));
        Assert.Equal(Result.Succeeded, Run(nameof(cAutoSplitAllFramesStuds)));
        Assert.Equal(6, Frame(other).SplitsOfFrame.StudSplits.Splits.Count);

        _model.UiApp.ActiveUIDocument.Selection.SetElementIds([studs[1].Id, studs[2].Id]);
        Assert.Equal(Result.Succeeded, Run(nameof(cPromptToDeleteStudSplit)));
        Assert.Equal(4, Frame(floor).SplitsOfFrame.StudSplits.Splits.Count);
        Assert.DoesNotContain(Frame(floor).SplitsOfFrame.StudSplits.Splits, x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) && uid == studs[1].UniqueId);
    }

    [Theory]
    [InlineData(nameof(cPromtToSplitStud))]
    [InlineData(nameof(cSplitNogging))]
    [InlineData(nameof(cAutoSplitStud))]
    public void APickOfAnElementOfTheWrongKindIsRefusedAndTheCommandEndsCancelledWithNothingChanged(string action)
    {
        var (floor, _, nogging) = Framed(0);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(new XYZ(3, 1.5, 0.4), action == nameof(cAutoSplitStud) ? floor.Id : nogging.Id);

        Assert.Equal(Result.Cancelled, Run(action));

        var frame = Frame(floor);
        Assert.Empty(frame.SplitsOfFrame.StudSplits.Splits);
        Assert.Empty(frame.NoggingManagers.Managers.Single().Noggings.Single().Splits.Splits);
    }
}
