/*
 * Runs the stud and nogging commands through Core by their class names against a CopingModel wall
 * framed with five studs and a bottom plate. Each test checks both where the members end up and
 * what the stored TotalFrame remembers about them. Every pick is queued on the selection before
 * the command starts, and the command uses the queue in order. The order of picks in each Run call
 * therefore decides which element is the reference and which is moved. Frame writes the frame onto
 * a wall, and tests that need another spacing or other studs call it again before running a
 * command. StoredFrame then reads the single frame back.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Studs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class StudCommandTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test starts from its own model with the studs
    /// at their laid positions.
    /// </summary>
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;
    private readonly FamilyInstance[] _studs;
    private readonly FamilyInstance _plate;

    /// <summary>A framed wall along X: 8 ft studs at 0, 2, 4, 6 and 8 over a bottom plate, all stored on its frame.</summary>
    public StudCommandTests()
    {
        _wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        // Each stud is a vertical member from z 0 to 8 at its x. The array order is the order of
        // segments on the frame, so _studs[i] and StoredBeam(i) are the same stud.
        _studs = new[] { 0.0, 2, 4, 6, 8 }.Select(x => _model.Member(new XYZ(x, 0, 0), new XYZ(x, 0, 8))).ToArray();
        // The plate sits 0.25 below the studs' bottom and spans 0 to 8.
        _plate = _model.Member(new XYZ(0, 0, -0.25), new XYZ(8, 0, -0.25));
        // Spacing 2 matches the gaps between the studs, so the layout already lies on the frame's
        // grid.
        Frame(_wall, _studs, _plate, 2);
    }

    /// <summary>
    /// Stores a TotalFrame on the wall with one vertical group holding a segment per stud, in the
    /// given order, and the plate as its bottom profile segment. Tests that call it a second time
    /// still find a single frame through StoredFrame, and the later assertions rely on that.
    /// </summary>
    private void Frame(Wall wall, FamilyInstance[] studs, FamilyInstance plate, double spacing)
    {
        var bottom = new BottomProfileSegment { UID = "bottom", ProfileCurve = new ProfileCurve() };
        bottom.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(plate, null));
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo { Spacing = spacing },
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = studs.Select(Stud).ToList() }],
            BottomLeftProfileSegmentGroup = { Segments = [bottom] }
        };
        // The members' data and the frame's data are written inside one model change, which the
        // using ends after both are written.
        using var change = new ModelChange(wall.Document);
        // Each member records the wall's UniqueId, which is how the commands get from a picked
        // element back to its host and frame.
        foreach (var element in studs.Append(plate)) StudInfo.PersistOn(element, wall.UniqueId, string.Empty);
        frame.PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
    }

    /// <summary>
    /// Wraps one beam in a vertical segment keyed by the beam's UniqueId.
    /// </summary>
    private static VerticalFrameSegment Stud(FamilyInstance beam)
    {
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        return new VerticalFrameSegment { UID = beam.UniqueId, ProfileCurve = curve };
    }

    /// <summary>
    /// Reads the frame back from the wall and fails unless exactly one is stored. Every check
    /// therefore sees what the commands persisted, not the objects built in Frame.
    /// </summary>
    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall));

    /// <summary>
    /// The stored beam of the i-th stud as passed to Frame. With the default frame, index 1 is the
    /// stud at 2 and index 3 the one at 6.
    /// </summary>
    private FramingBeam StoredBeam(int stud) =>
        StoredFrame().VerticalSegmentGroups.Single().Segments[stud].ProfileCurve.FramingBeamsMngr.FramingBeams.Single();

    /// <summary>
    /// A member's x, read from the start of its location line. Studs are vertical, so both ends
    /// share it.
    /// </summary>
    private static double X(Element element) => ((LocationCurve)element.Location).Curve.GetEndPoint(0).X;

    /// <summary>
    /// Element-only picks carry no point.
    /// </summary>
    private Result Run(string action, params Element[] picks) => Run(action, picks.Select(x => ((XYZ)null, x)).ToArray());

    /// <summary>
    /// Queues every pick, then starts the named command in a protected run and returns its Result.
    /// Once the queue is exhausted, a further pick ends the command as Cancelled, as the plate test
    /// shows.
    /// </summary>
    private Result Run(string action, params (XYZ Point, Element Element)[] picks)
    {
        foreach (var pick in picks) _model.UiApp.ActiveUIDocument.Selection.AddPick(pick.Point, pick.Element.Id);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void MovedStudsKeepTheirDistanceOnTheFrameAndRestoringPutsThemBack()
    {
        Result moved;
        // 152.4 mm in the metric document: 0.5 ft.
        using (CopingModel.Answer(true, (MoveStudService.DistanceKey, "152.4")))
            moved = Run(nameof(cMoveStuds), _studs[1], _studs[3]);

        Assert.Equal(Result.Succeeded, moved);
        // Along the frame's left to right, which for this wall (seen from its exterior) runs towards -X.
        Assert.Equal(-1, new FramingHost(_wall).Fv.LeftToRight.X, 6);
        // Each picked stud shifts 0.5 towards -X: 2 - 0.5 = 1.5 and 6 - 0.5 = 5.5. The unpicked
        // studs keep 0, 4 and 8.
        Assert.Equal(new[] { 0, 1.5, 4, 5.5, 8 }, _studs.Select(X));
        // The distance is stored on the frame's beam, not just applied to the element.
        Assert.Equal(0.5, MoveStudService.GetMoveDistance(StoredBeam(1)));
        var line = Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 0, 8));
        // Applied to a line at 2 along +X, the stored 0.5 gives 2.5, so the method moves along
        // whatever direction it is given.
        Assert.Equal(2.5, MoveStudService.MoveStudLineIfHasSettings(line, StoredBeam(1), XYZ.BasisX).GetEndPoint(0).X, 6);

        // Restoring acts only on the picked stud. It goes back to 2 and its stored distance to 0,
        // while the stud at 6 keeps its 0.5.
        Assert.Equal(Result.Succeeded, Run(nameof(cRestoreMovedStuds), _studs[1]));
        Assert.Equal(2, X(_studs[1]));
        Assert.Equal(0, MoveStudService.GetMoveDistance(StoredBeam(1)));
        Assert.Equal(0.5, MoveStudService.GetMoveDistance(StoredBeam(3)));
    }

    [Fact]
    public void DeletedStudsStayDeletedThroughAnUpdateUntilTheirFrameRestoresThem()
    {
        // Deleting removes the element but leaves its segment on the frame.
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteElements), _studs[2]));

        Assert.Null(_model.Document.GetElement(_studs[2].Id));
        // True only for the deleted stud's beam, which carries a delete setting. Its neighbour at
        // 2 has none.
        Assert.True(DeleteStudService.DeleteStudIfHasDeleteSetting(StoredBeam(2), _model.Document, null, true));
        Assert.False(DeleteStudService.DeleteStudIfHasDeleteSetting(StoredBeam(1), _model.Document, null, true));

        // Restoring by picking the wall lays the stud again as a new element on the same segment.
        // It is back at x 4 with the old type, and its delete setting is cleared.
        Assert.Equal(Result.Succeeded, Run(nameof(cRestoreDeletedElements), _wall));
        var restored = (FamilyInstance)StoredBeam(2).GetBeam(_model.Document);
        Assert.Equal(4, X(restored));
        Assert.Equal(_studs[2].GetTypeId(), restored.GetTypeId());
        Assert.False(DeleteStudService.DeleteStudIfHasDeleteSetting(StoredBeam(2), _model.Document, null, true));
    }

    [Fact]
    public void APickedPlateIsRefusedAndACancelledPickChangesNothing()
    {
        // The plate is refused as no stud; the pick after it is cancelled (the queue of picks runs out).
        Assert.Equal(Result.Cancelled, Run(nameof(cDeleteElements), _plate));

        // A cancelled run must leave every stud and the plate in the document and no delete
        // setting on the frame.
        Assert.All(_studs.Append(_plate), x => Assert.NotNull(_model.Document.GetElement(x.Id)));
        Assert.False(DeleteStudService.DeleteStudIfHasDeleteSetting(StoredBeam(2), _model.Document, null, true));
    }

    [Fact]
    public void AligningBySelectedStudPutsThePickedStudsOnTheFramesSpacingFromIt()
    {
        // Re-framing with spacing 3 keeps the studs where they are; only the grid distance used by
        // the alignment changes.
        Frame(_wall, _studs, _plate, 3);

        // The first pick, the stud at 4, is the reference; the next two are the studs to align.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignStudsBySelectedStud), _studs[2], _studs[1], _studs[4]));

        // 3 ft from the stud at 4: the stud at 2 goes to 1, the one at 8 to 7; the reference stays.
        Assert.Equal(new[] { 0.0, 1, 4, 6, 7 }, _studs.Select(X).Select(x => System.Math.Round(x, 6)));
        // The move from 2 to 1 is stored as 1, with the same sign as the 0.5 move towards -X in
        // the move test.
        Assert.Equal(1, MoveStudService.GetMoveDistance(StoredBeam(1)), 6);
    }

    [Fact]
    public void AligningByExternalStudPutsThePickedStudOnTheLineOfAStudOfAnotherFrame()
    {
        // A second wall 5 away along Y, framed with a single stud at 4.7, off the first wall's
        // grid.
        var otherWall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 0), new XYZ(10, 5, 0))) });
        var other = _model.Member(new XYZ(4.7, 5, 0), new XYZ(4.7, 5, 8));
        Frame(otherWall, [other], _model.Member(new XYZ(0, 5, -0.25), new XYZ(8, 5, -0.25)), 2);

        // The second pick of a stud of the same frame is refused.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignStudsByExternalStud), _studs[2], _studs[3], other));

        // The first pick is the stud to align, so the stud at 4 goes onto the other frame's line
        // at 4.7. The refused stud at 6 stays.
        Assert.Equal(4.7, X(_studs[2]), 6);
        Assert.Equal(6, X(_studs[3]));
    }

    [Fact]
    public void AligningByTwoExternalPutsThePickedStudMidwayBetweenThem()
    {
        // Two columns at x 5 and 6 are picked first, then the stud, which goes to (5 + 6) / 2 =
        // 5.5.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignStudsByTwoExternal), _model.Column(5, 1), _model.Column(6, 1), _studs[2]));

        Assert.Equal(5.5, X(_studs[2]), 6);
    }

    [Fact]
    public void AligningByExternalFaceAndStudFaceBringsThePickedStudFaceToThePickedExternalFace()
    {
        var column = _model.Column(5.5, 1);

        // Picks carry points: first the column's face at x 5.3, then the stud's face at 4.25,
        // which is 0.25 on the +X side of its line at 4.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignStudsByExternalFaceAndStudFace), (new XYZ(5.3, 0.75, 1), column), (new XYZ(4.25, 0, 1), _studs[2])));

        // The stud moves by 5.3 - 4.25 = 1.05, so its line goes from 4 to 5.05.
        Assert.Equal(5.05, X(_studs[2]), 6);
    }

    [Fact]
    public void AligningByTwoFacesBringsThePickedStudFaceToTheOtherFace()
    {
        // The first pick's stud is the one moved: its face at 4.25 goes to the face picked at 5.75
        // on the stud at 6, a shift of 1.5.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignStudsByTwoFaces), (new XYZ(4.25, 0, 1), _studs[2]), (new XYZ(5.75, 0, 1), _studs[3])));

        // 4 + 1.5 = 5.5, while the stud giving the target face stays at 6.
        Assert.Equal(5.5, X(_studs[2]), 6);
        Assert.Equal(6, X(_studs[3]));
    }

    /// <summary>
    /// Builds a wall at the given y whose frame holds one nogging row with a member at x, arrayed
    /// from the bottom at spacing 2 with the given offset, and returns that member. The frame also
    /// stores the host's FrameV, and the member records its wall as the studs do.
    /// </summary>
    private FamilyInstance NoggingFrame(double y, double x, double offset)
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(10, y, 0))) });
        var nogging = _model.Member(new XYZ(x, y, 0), new XYZ(x, y, 8));
        var row = new HorizontalFrameSegment { UID = "row", ProfileCurve = new ProfileCurve() };
        row.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(nogging, null));
        var manager = new NoggingsManager { Noggings = [row] };
        manager.Settings.Settings.Array1 = new ArrayNoggings { ArrayDirection = ArrayFromTopBottom.FromBottom, Spacing = 2, Offset = offset };
        using var change = new ModelChange(wall.Document);
        StudInfo.PersistOn(nogging, wall.UniqueId, string.Empty);
        new TotalFrame { CommonWallFrameInfo = new CommonWallFrameInfo { FrameV = new FramingHost(wall).Fv }, VerticalNoggingManagers = new NoggingManagers { Managers = [manager] } }
            .PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        return nogging;
    }

    [Fact]
    public void AligningNoggingsShiftsTheSecondFramesArrayOffsetByTheRemainderOfTheirDistanceOverItsSpacing()
    {
        // The reference has its nogging at x 3 with offset 0; the frame to align has its nogging
        // at 6 with offset 0.25.
        var reference = NoggingFrame(0, 3, 0);
        var toAlign = NoggingFrame(5, 6, 0.25);

        // A stud is no nogging and is refused; the second pick of the reference's own frame is refused too.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignNogging), _studs[1], reference, reference, toAlign));

        var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(toAlign);
        // Their distance is 6 - 3 = 3, whose remainder over spacing 2 is 1, so the offset becomes
        // 0.25 + 1 = 1.25.
        Assert.Equal(1.25, ExtractFrameRelatedDataFromElement.GetFrameFromStud(toAlign, host).GetNoggingManagerByBeam(toAlign).Settings.Settings.Array1.Offset, 6);
        // The reference frame keeps its offset.
        Assert.Equal(0, ExtractFrameRelatedDataFromElement.GetFrameFromStud(reference).GetNoggingManagerByBeam(reference).Settings.Settings.Array1.Offset);
    }

    [Fact]
    public void UpdatingByMaxSpacingFillsEachBayWiderThanTheSpacingEvenlyAndKeepsTheOtherStuds()
    {
        // The frame now holds only the studs at 0, 2 and 8, leaving one 6 ft bay. The studs at 4
        // and 6 stay in the document but are off the frame.
        Frame(_wall, [_studs[0], _studs[1], _studs[4]], _plate, 2);

        // The 6 ft bay is wider than spacing 2, so it is split into 6 / 2 = 3 equal parts, adding
        // studs at 4 and 6.
        Assert.Equal(Result.Succeeded, Run(nameof(cUpdateFrameByMaxSpacing), _wall));

        var studs = StoredFrame().VerticalSegmentGroups.SelectMany(x => x.Segments).Select(x => (FamilyInstance)x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document)).ToList();
        Assert.Equal(new[] { 0.0, 2, 4, 6, 8 }, studs.Select(X).Select(x => System.Math.Round(x, 6)).OrderBy(x => x));
        // The kept studs remain the first three segments, as the same elements, and the added ones
        // follow them.
        Assert.Equal(new[] { _studs[0], _studs[1], _studs[4] }, studs.Take(3));
        // The added studs take the type of the stud at 8.
        Assert.All(studs.Skip(3), x => Assert.Equal(_studs[4].GetTypeId(), x.GetTypeId()));
    }

    [Fact]
    public void CripplesGoAtTheSpacingFromTheOpeningsSideOrBackOnTheStudGridAndTheFrameKeepsTheOption()
    {
        // A header across 3.5 to 6.5 at z 6, with two cripples above it at 4 and 6 on the wall's
        // stud grid.
        var header = _model.Member(new XYZ(3.5, 0, 6), new XYZ(6.5, 0, 6));
        var cripples = new[] { 4.0, 6 }.Select(x => _model.Member(new XYZ(x, 0, 6.25), new XYZ(x, 0, 8))).ToArray();
        var headerFrame = new HeaderFrame { ProfileCurve = new ProfileCurve() };
        headerFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(header, null));
        var frame = StoredFrame();
        // The opening is added to the frame read back from the wall, and the frame is persisted
        // again on its main layer.
        frame.FrameOpenings = [new FrameOpening { HeaderFrame = headerFrame, TopCrippleStudsManager = new CrippleStudManager { Studs = cripples.Select(Stud).ToList() } }];
        using (new ModelChange(_wall.Document))
        {
            foreach (var element in cripples.Append(header)) StudInfo.PersistOn(element, _wall.UniqueId, string.Empty);
            frame.PersistOn(new FramingHost(_wall), frame.LayerInfo.MainLayer);
        }
        // The x of each stored cripple, rounded and sorted, read back from the frame on each call.
        double[] Cripples() => StoredFrame().FrameOpenings.Single().TopCrippleStudsManager.Studs
            .Select(x => System.Math.Round(X(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document)), 6)).OrderBy(x => x).ToArray();

        // The opening's left side, along the wall's left to right (-X), is at 6.5.
        Assert.Equal(Result.Succeeded, Run(nameof(cDisAllignCripplesWithStuds), header));
        // Spacing 2 from the side at 6.5 gives 4.5. The next place, 2.5, lies beyond the header's
        // end at 3.5, so only one cripple is laid.
        Assert.Equal(new[] { 4.5 }, Cripples());
        Assert.False(StoredFrame().CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds);
        // The old cripples are deleted, not moved.
        Assert.All(cripples, x => Assert.Null(_model.Document.GetElement(x.Id)));

        // Picking a stud of the frame is enough. The cripples go back onto the stud grid at 4 and
        // 6, and the option is set again.
        Assert.Equal(Result.Succeeded, Run(nameof(cAllignCripplesWithStuds), _studs[0]));
        Assert.Equal(new[] { 4.0, 6 }, Cripples());
        Assert.True(StoredFrame().CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds);
    }
}
