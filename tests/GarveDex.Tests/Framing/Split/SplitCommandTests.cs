/*
 * Drives the split commands end to end on a floor framed by the shared layer fixture and checks
 * which member pieces result. Each test frames the joists, queues picks or sets a selection, runs
 * a command by name through `Core`, and reads the frame back as start and end coordinates. `At`
 * finds a member by its start point so that a later pick or selection can target it. `Members`
 * turns the framed members into flat coordinate lists that can be compared as arrays. The floor is
 * framed before `At` is called, and each pick is queued before the command that consumes it runs.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Tests.Framing.Engine;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

/// <summary>
/// The split commands on the floor of <see cref="UpdateFrameTests.NoggingRow"/>; timber at most 4 long,
/// noggings cut at most 4.5 long at the joists, studs split with a gap of 0.1.
/// </summary>
public class SplitCommandTests : IDisposable
{
    /// <summary>
    /// Fixture that builds the model, the floor and its framing; every test here works through it.
    /// </summary>
    private readonly FrameLayersTests _layers = new();

    /// <summary>
    /// Disposal is forwarded so the fixture can release its model after each test.
    /// </summary>
    public void Dispose() => _layers.Dispose();

    private Document Doc => _layers._model.Document;

    private Selection Selection => _layers._model.UiApp.ActiveUIDocument.Selection;

    /// <summary>
    /// The one-argument form matches the configuration callback that `FrameJoists` takes, so it can
    /// be passed as a method group.
    /// </summary>
    private static void Timber(FrameConfigurationInfo config) => Timber(config, true);

    /// <summary>
    /// Adds the timber limits on top of the nogging-row layout. At most 4 for timber means a member
    /// 10 long needs three pieces, for example 0–4, 4–8 and 8–10.
    /// </summary>
    private static void Timber(FrameConfigurationInfo config, bool splitNoggingAtStud)
    {
        UpdateFrameTests.NoggingRow(config);
        var tools = config.DefaultWallFrame.ToolsSettings;
        tools.MaximumLegthOfTimber = 4;
        tools.MaximumNoggingCutLength = 4.5;
        tools.SplitNoggingAtStud = splitNoggingAtStud;
        // The stud gap separates the two pieces of a split stud, so a split at 4.1 starts its next
        // piece at 4.2.
        tools.SplitStudGap = 0.1;
    }

    /// <summary>
    /// Uses the command name both as the action to dispatch and as the transaction name, then
    /// returns the result the run left on `Core`.
    /// </summary>
    private Result Run(string action)
    {
        var core = new Core { UiApp = _layers._model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>The member whose line starts at x, y.</summary>
    private FamilyInstance At(double x, double y) => Doc.Elements.OfType<FamilyInstance>()
        .Single(e => ((LocationCurve)e.Location).Curve.GetEndPoint(0) is var p && Math.Abs(p.X - x) < 1e-3 && Math.Abs(p.Y - y) < 1e-3);

    /// <summary>
    /// The members along the floor at y (from x to x, flat) or, not <paramref name="along"/>, across it at x (from y to
    /// y); of the floor from x 20 on where <paramref name="other"/> (x then counted from 20).
    /// </summary>
    private double[] Members(bool along, double at, bool other = false) => UpdateFrameTests.Members(Doc)
        .Where(m => (m.Item1 >= 20) == other).Select(m => other ? (Math.Round(m.Item1 - 20, 3), m.Item2, Math.Round(m.Item3 - 20, 3), m.Item4) : m)
        .Where(m => along ? m.Item2 == at && m.Item4 == at : m.Item1 == at && m.Item3 == at)
        .SelectMany(m => along ? new[] { m.Item1, m.Item3 } : new[] { m.Item2, m.Item4 }).ToArray();

    /// <summary>
    /// Picks the joist at x 4 first and then the plate, at pick points lying on each. The plate at
    /// y 0.075 splits at x 4, and the opposite plate at y 5.925 stays whole.
    /// </summary>
    [Fact]
    public void SplittingAPlateAtAPickedJoistLaysItInTwoPiecesThereAndDeletingItsSplitsLaysItWholeAgain()
    {
        _layers.FrameJoists(UpdateFrameTests.NoggingRow);
        Selection.AddPick(new XYZ(4, 2, 0.4), At(4, 0.15).Id);
        Selection.AddPick(new XYZ(6, 0.075, 0.4), At(0, 0.075).Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cSplitTopBottomPlate)));
        Assert.Equal(new[] { 0, 4, 4, 10.0 }, Members(true, 0.075));
        Assert.Equal(new[] { 0, 10.0 }, Members(true, 5.925));

        // Only the second piece is selected; deleting its splits still restores the whole plate
        // from 0 to 10.
        Selection.SetElementIds([At(4, 0.075).Id]);
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteTopBottomPlateSplits)));
        Assert.Equal(new[] { 0, 10.0 }, Members(true, 0.075));
    }

    [Fact]
    public void DeletingSplitsPassesOverASelectedElementOfNoFrameAndLaysThePickedPlateWholeAgain()
    {
        _layers.FrameJoists(UpdateFrameTests.NoggingRow);
        Selection.AddPick(new XYZ(4, 2, 0.4), At(4, 0.15).Id);
        Selection.AddPick(new XYZ(6, 0.075, 0.4), At(0, 0.075).Id);
        Run(nameof(cSplitTopBottomPlate));
        var piece = At(4, 0.075);
        // The extra instance at (30, 30) belongs to no frame; the command must pass over it and
        // still succeed on the plate piece that is also selected.
        Selection.SetElementIds([ModelChange.Made(Doc, () => Doc.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(new XYZ(30, 30, 0), new XYZ(31, 30, 0))) })).Id, piece.Id]);

        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteTopBottomPlateSplits)));
        Assert.Equal(new[] { 0, 10.0 }, Members(true, 0.075));
    }

    /// <summary>
    /// In each row the numbers are piece bounds along one line. Noggings from 0.15 to 9.85 with no
    /// split at studs are cut every 4.5: 0.15 to 4.65, 4.65 to 9.15, then 9.15 to 9.85. Studs from
    /// 0.15 to 5.85 end their first piece at 4.1, and the 0.1 gap starts the next at 4.2.
    /// </summary>
    [Theory]
    [InlineData(nameof(cAutoSplitTopBottomPlates), true, 5.925, new[] { 0, 2, 2, 6, 6, 10.0 })]
    [InlineData(nameof(cAutoSplitAllFramesTopBottomPlates), true, 0.075, new[] { 0, 4, 4, 8, 8, 10.0 })]
    [InlineData(nameof(cAutoSplitNoggings), true, 3.15, new[] { 0.15, 4, 4, 8, 8, 9.85 })]
    [InlineData(nameof(cAutoSplitAllFramesNoggings), true, 3.15, new[] { 0.15, 4.65, 4.65, 9.15, 9.15, 9.85 }, false)]
    [InlineData(nameof(cAutoSplitStud), false, 6, new[] { 0.15, 4.1, 4.2, 5.85 })]
    [InlineData(nameof(cAutoSplitAllFramesStuds), false, 2, new[] { 0.15, 4.1, 4.2, 5.85 })]
    public void AutoSplittingTwiceLaysTheMembersLongerThanTheTimberInTheSamePiecesOnThePickedFrameOrOnAll(string action, bool along, double at, double[] pieces,
        bool splitNoggingAtStud = true)
    {
        // A second floor of the same type is placed 20 further along x and framed first, so its
        // untouched members can be recorded before the picked floor is framed.
        var other = _layers.NewFloor((FloorType)Doc.GetElement(_layers._floor.GetTypeId()), 20);
        _layers.FrameJoists(c => Timber(c, splitNoggingAtStud), other);
        var whole = Members(along, at, true);
        _layers.FrameJoists(c => Timber(c, splitNoggingAtStud));
        Selection.AddPick(At(2, 0.15).Id);

        Assert.Equal(Result.Succeeded, Run(action));
        // The pick is queued again before the second run, and the expected pieces are the same
        // after it, so a repeated auto split must not split further.
        Selection.AddPick(At(2, 0.15).Id);
        Assert.Equal(Result.Succeeded, Run(action));

        Assert.Equal(pieces, Members(along, at));
        // Only the commands whose names contain "AllFrames" may change the second floor; for every
        // other command it must still match the layout recorded before.
        Assert.Equal(action.Contains("AllFrames") ? pieces : whole, Members(along, at, true));
    }

    [Fact]
    public void SplittingANoggingAtAPickedJoistLaysItInTwoPiecesThereAndDeletingItsSplitsLaysItWholeAgain()
    {
        _layers.FrameJoists(UpdateFrameTests.NoggingRow);
        Selection.AddPick(new XYZ(6, 2, 0.4), At(6, 0.15).Id);
        Selection.AddPick(new XYZ(3, 3.15, 0.4), At(0.15, 3.15).Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cSplitNogging)));
        Assert.Equal(new[] { 0.15, 6, 6, 9.85 }, Members(true, 3.15));

        Selection.SetElementIds([At(6, 3.15).Id]);
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteTopBottomPlateSplits)));
        Assert.Equal(new[] { 0.15, 9.85 }, Members(true, 3.15));
    }

    [Fact]
    public void DeletingTheSplitsOfAPickedPieceOfAJoistLaysThatJoistWholeAgain()
    {
        _layers.FrameJoists(Timber);
        Selection.AddPick(At(2, 0.15).Id);
        // Auto splitting the stud of the picked frame splits the joists at both x 2 and x 4, as
        // the later assertion on x 4 shows.
        Run(nameof(cAutoSplitStud));
        Selection.SetElementIds([At(2, 4.2).Id]);

        // Deleting the split of one selected piece restores only that joist; the joist at x 4
        // keeps its split at 4.1 and 4.2.
        Assert.Equal(Result.Succeeded, Run(nameof(cPromptToDeleteStudSplit)));

        Assert.Equal(new[] { 0.15, 5.85 }, Members(false, 2));
        Assert.Equal(new[] { 0.15, 4.1, 4.2, 5.85 }, Members(false, 4));
    }

    [Theory]
    [InlineData(nameof(cPromtToSplitStud))]
    [InlineData(nameof(cSplitNogging))]
    [InlineData(nameof(cAutoSplitStud))]
    public void APickOfAnElementOfTheWrongKindIsRefusedAndTheCommandEndsCancelledWithNothingChanged(string action)
    {
        _layers.FrameJoists(Timber);
        var members = UpdateFrameTests.Members(Doc);
        // Each command is given a pick of the wrong kind. The stud and nogging commands get the
        // nogging at (0.15, 3.15), and the auto stud split gets the floor itself.
        Selection.AddPick(new XYZ(3, 3.15, 0.4), action == nameof(cAutoSplitStud) ? _layers._floor.Id : At(0.15, 3.15).Id);

        Assert.Equal(Result.Cancelled, Run(action));

        // The whole member list, coordinates included, must be unchanged, so a cancelled command
        // leaves no partial split behind.
        Assert.Equal(members, UpdateFrameTests.Members(Doc));
    }
}
