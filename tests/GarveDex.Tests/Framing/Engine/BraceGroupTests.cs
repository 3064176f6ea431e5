/*
 * Checks brace groups on a floor framed with joists of the fixture's joist type. The command fills
 * each bay between two picked joists with a brace, optionally with one bridging nogging per bay.
 * Picking one joist twice adds nothing. A four-sided boundary can be built from two joists and the
 * bottom and top plates. The brace type is added to the document in the constructor and used for
 * both braces and the horizontal type.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>Brace groups on the floor framed by cFrameWall (<see cref="FramedFloor"/>), with a brace type in the document.</summary>
public class BraceGroupTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();
    /// <summary>
    /// The structural framing type that the bracing group settings use for braces and for their
    /// horizontal type.
    /// </summary>
    private readonly FamilySymbol _braceType;

    public BraceGroupTests()
    {
        var doc = _layers._model.Document;
        _braceType = doc.Add(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
    }

    public void Dispose() => _layers.Dispose();

    private Document Doc => _layers._model.Document;

    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));

    /// <summary>
    /// Frames the floor with these bracing settings applied to the configuration, optionally with a
    /// bridging nogging per bay, and returns the framed members.
    /// </summary>
    private FamilyInstance[] Framed(bool bridging = false) => _layers.FrameJoists(c =>
    {
        c.DefaultVerticalStudsInfo.TypeUID = _layers._joist.UniqueId;
        c.DefaultBracingGroupSettings.TypeUID = _braceType.UniqueId;
        c.DefaultBracingGroupSettings.AddBridgingNogging = bridging;
        c.DefaultBracingGroupSettings.HorizontalType.TypeUID = _braceType.UniqueId;
    });

    /// <summary>
    /// Picks the two members in order and runs the auto add braces command, returning its result.
    /// </summary>
    private Result AutoAddBraces(FamilyInstance first, FamilyInstance second)
    {
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(first.Id);
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(second.Id);
        var core = new Core { UiApp = _layers._model.UiApp, Action = nameof(cAutoAddBracesBetweenTwo), TransactionName = nameof(cAutoAddBracesBetweenTwo) };
        core.StartProtected();
        return core.Result;
    }

    private static Line LineOf(Element element) => (Line)((LocationCurve)element.Location).Curve;

    [Fact]
    public void TheAutoAddBracesCommandStoresABraceInEachBayBetweenTheTwoPickedStuds()
    {
        var studs = Framed();

        Assert.Equal(Result.Succeeded, AutoAddBraces(studs[1], studs[4]));

        var group = Assert.Single(StoredFrame().BracingGroupManager.Groups);
        var braces = group.GetAllBeams(Doc);
        // Picking the joists at x 2 and 8 spans three bays, so one line is split into three
        // braces.
        Assert.Equal(3, braces.Count);
        Assert.Equal(_braceType.UniqueId, group.Settings.TypeUID);
        // One line from the bottom of the first joist to the top of the second, split at the joists between them.
        Assert.Equal(new[] { 2.0, 4, 6 }, braces.Select(x => LineOf(x).GetEndPoint(0).X).OrderBy(x => x).Select(x => Math.Round(x, 6)));
        var first = braces.Single(x => LineOf(x).GetEndPoint(0).X < 3);
        // The first brace starts at x 2, y 0.15 and ends at x 4, y 2.05.
        Assert.True(LineOf(first).GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, 0.15, 0.4)));
        Assert.True(LineOf(first).GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, 2.05, 0.4)));
        // Each brace is cut by the two joists at its ends.
        Assert.Equal(new[] { studs[1].Id, studs[2].Id }, SolidSolidCutUtils.GetCuttingSolids(first).OrderBy(x => x.Value));
        // Every brace is recorded as hosted by the floor.
        Assert.All(braces, x => Assert.Equal(_layers._floor.UniqueId, StudInfo.GetStudInfoFromElement(x).HostUid));
    }

    [Fact]
    public void BridgingNoggingsSpanEachBayBetweenTheStudFacesAndAreCutByTheirBrace()
    {
        var studs = Framed(bridging: true);

        // The two adjacent joists are picked in reverse order and still make one bay with one
        // item.
        Assert.Equal(Result.Succeeded, AutoAddBraces(studs[4], studs[3]));

        var item = Assert.Single(Assert.Single(StoredFrame().BracingGroupManager.Groups).Items);
        var beams = item.GetAllBeams(Doc);
        // The item holds its brace first and its bridging nogging second.
        Assert.Equal(2, beams.Count);
        // The joists are 0.15 wide: the nogging runs from face to face at the brace's middle.
        var nogging = LineOf(beams[1]);
        // Joists 2 apart and 0.15 wide leave 2 − 0.15 = 1.85 between faces.
        Assert.Equal(1.85, nogging.Length, 6);
        Assert.Equal(3.0, nogging.GetEndPoint(0).Y, 6);
        // Only the brace cuts the nogging.
        Assert.Equal(new[] { beams[0].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[1]));
    }

    [Fact]
    public void PickingOneStudTwiceMakesNoBraceGroup()
    {
        var studs = Framed();

        AutoAddBraces(studs[1], studs[1]);

        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
        // No member is added to the document either.
        Assert.Equal(8, Doc.Elements.OfType<FamilyInstance>().Count());
    }

    [Fact]
    public void AFourSidedBoundaryRunsItsBracesFromTheBottomMemberToTheTopMember()
    {
        var studs = Framed();
        var frame = StoredFrame();
        var host = new FramingHost(_layers._floor);
        FamilyInstance Plate(ProfileSegment segment) => (FamilyInstance)segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc);
        // Built from the joist at x 8, the joist at x 4, and the single plate of the bottom and of
        // the top profile group.
        var boundary = new FourSidesBraceGroupBoundary(studs[4], studs[2], Plate(frame.BottomLeftProfileSegmentGroup.Segments.Single()),
            Plate(frame.TopLeftProfileSegmentGroup.Segments.Single()));
        // The side members are trimmed to the top and bottom plates in the host's frame vectors
        // before the group is computed.
        boundary.TrimSideBoundariesToTopBottom(host.Fv);

        // Computes the needed group from default settings, without placing members.
        var group = BraceGroupUpdater.GetNeededBraceGroup(boundary, frame, host, new BraceGroupSettings());

        Assert.Equal(2, group.Items.Count);
        // Two bays between x 8 and 4: the first brace starts at the bottom at y 0.075, and the
        // last ends at the top at y 5.925, both at height 0.4.
        Assert.True(group.Items[0].ProfileCurve.GetStartPoint().IsAlmostEqualTo(new XYZ(8, 0.075, 0.4)));
        Assert.True(group.Items[1].ProfileCurve.GetEndPoint().IsAlmostEqualTo(new XYZ(4, 5.925, 0.4)));
    }
}
