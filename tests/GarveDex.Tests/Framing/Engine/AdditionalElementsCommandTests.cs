/*
 * Checks the commands and services that add, join, remove and delete additional members on a
 * framed wall. These include horizontal rows across a bay, single studs, vertical blocks, ridge
 * studs, members along picked lines, and external beams joined as additional horizontals. Each
 * test starts from the wall and its five studs stored as one frame. After each change it reads the
 * frame back from the wall and checks member positions by their location lines.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.AddAdditional;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class AdditionalElementsCommandTests
{
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;
    private readonly FamilyInstance[] _studs;

    /// <summary>A framed wall along X with 8 ft studs 0.5 wide at 0, 2, 4, 6 and 8, stored on the wall.</summary>
    public AdditionalElementsCommandTests()
    {
        _wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        _studs = new[] { 0.0, 2, 4, 6, 8 }.Select(x => _model.Member(new XYZ(x, 0, 0), new XYZ(x, 0, 8))).ToArray();
        using var change = new ModelChange(_model.Document);
        foreach (var stud in _studs)
            StudInfo.PersistOn(stud, _wall.UniqueId, string.Empty);
        new TotalFrame
        {
            DefaultFrameInfo = new DefaultFrameInfo(),
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = _studs.Select(Stud).ToList() }]
        }.PersistOn(new FramingHost(_wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
    }

    /// <summary>
    /// Wraps a stud's location curve in a profile curve holding the stud, with the stud's UniqueId
    /// as segment UID, so the stored frame can map the beam back to its segment.
    /// </summary>
    private static VerticalFrameSegment Stud(FamilyInstance beam)
    {
        var curve = new ProfileCurve(((LocationCurve)beam.Location).Curve);
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        return new VerticalFrameSegment { UID = beam.UniqueId, ProfileCurve = curve };
    }

    /// <summary>
    /// Reads the frame stored on the wall, failing unless there is exactly one.
    /// </summary>
    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall));

    private static Line LineOf(Element element) => (Line)((LocationCurve)element.Location).Curve;

    /// <summary>
    /// Counts every family instance in the document, so a test can tell how many members a command
    /// created or deleted.
    /// </summary>
    private int MemberCount => _model.Document.Elements.OfType<FamilyInstance>().Count();

    /// <summary>
    /// Runs the named command through Core with a transaction of the same name and returns the
    /// command's result.
    /// </summary>
    private Result Run(string action)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>
    /// Adds the element to the selection picks, optionally with the picked point.
    /// </summary>
    private void Pick(Element element, XYZ point = null) => _model.UiApp.ActiveUIDocument.Selection.AddPick(point, element.Id);

    private static void AssertLine(XYZ start, XYZ end, Element element)
    {
        Assert.True(LineOf(element).GetEndPoint(0).IsAlmostEqualTo(start), $"{LineOf(element).GetEndPoint(0)}");
        Assert.True(LineOf(element).GetEndPoint(1).IsAlmostEqualTo(end), $"{LineOf(element).GetEndPoint(1)}");
    }

    [Fact]
    public void AnAdditionalElementSpreadsItsRowsAcrossTheBayBetweenTheStudFacesAndTheFrameFindsItForTheChangeCommand()
    {
        var data = new AdditionalElementCreateData();
        // Two rows, the first 1 above the bottom and the next 3 higher, so at z 1 and 4.
        data.Settings.Settings.Array1.Number = 2;
        data.Settings.Settings.Array1.Offset = 1;
        data.Settings.Settings.Array1.Spacing = 3;

        // The bay lies between the studs at x 4 and x 2; with studs 0.5 wide, their faces are at
        // 3.75 and 2.25, where each row ends.
        Assert.True(ModelChange.Made(_model.Document, () => AdditionalElementsService.AddHorizontalElement(new FramingHost(_wall), StoredFrame(), _studs[2], _studs[1], data)));

        var frame = StoredFrame();
        var segment = Assert.Single(frame.AdditionalHorizontalElements).CreatedSegment;
        var rows = segment.ProfileCurve.GetAllBeams(_model.Document, true);
        Assert.Equal(2, rows.Count);
        // The wall's left-to-right runs along -X.
        AssertLine(new XYZ(3.75, 0, 1), new XYZ(2.25, 0, 1), rows[0]);
        AssertLine(new XYZ(3.75, 0, 4), new XYZ(2.25, 0, 4), rows[1]);
        // A row's beam resolves to the additional element's segment and the horizontal additional
        // stud type, and the record keeps its create data for the change command.
        Assert.Equal(segment.UID, Assert.IsType<ProfileSegment>(frame.FindAnySegmentByBeamUid(rows[1].UniqueId, out var type)).UID);
        Assert.Equal(StudType.HorAdditionalElementStud, type);
        Assert.NotNull(frame.FindAdditionalHorizontalBySegmentUid(segment.UID).CreateData);
    }

    [Fact]
    public void AnAdditionalStudStandsAtThePickedPoint()
    {
        // The picked point fixes only the x position; its z of 5 does not limit the stud.
        Assert.True(ModelChange.Made(_model.Document, () => AdditionalElementsService.AddVerticalElement(new FramingHost(_wall), StoredFrame(), _studs[1], new XYZ(6.8, 0, 5), new AdditionalVerticalInfo(), AdditionalElementType.Vertical)));

        var added = Assert.Single(StoredFrame().AdditionalVerticalElements);
        Assert.Equal(AdditionalElementType.Vertical, added.ElementType);
        var beam = Assert.Single(added.CreatedSegment.GetAllBeams(_model.Document));
        // The new stud spans the full height 0 to 8 and takes the picked stud's type.
        AssertLine(new XYZ(6.8, 0, 0), new XYZ(6.8, 0, 8), beam);
        Assert.Equal(_studs[1].GetTypeId(), beam.GetTypeId());
    }

    [Fact]
    public void AVerticalBlockStandsItsItemsSideBySideCentredOnThePickedPointOfTheBlocksOverrideType()
    {
        var blockType = _model.Document.Add(new FamilySymbol { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming) });
        var settings = new AdditionalVerticalBlockSettings();
        settings.Block.OverrideTypeUID = blockType.UniqueId;
        // Two items, each 0.3 wide, make a block 0.6 wide.
        settings.Block.Definition.Items.Add(new CustomJoinItem { JoinItemDefinition = new() { Count = 2, Width = 0.3 } });

        Assert.True(ModelChange.Made(_model.Document, () => AdditionalElementsService.AddVerticalBlock(new FramingHost(_wall), StoredFrame(), _studs[1], new XYZ(3, 0, 2), settings)));

        var block = Assert.Single(StoredFrame().AdditionalVerticalElements);
        Assert.Equal(AdditionalElementType.VerticalBlock, block.ElementType);
        var beams = block.CreatedSegment.GetAllBeams(_model.Document);
        Assert.Equal(2, beams.Count);
        // Centred on x 3, the item centres fall at 3.15 and 2.85; the first lies at the higher x,
        // as the wall runs along -X.
        AssertLine(new XYZ(3.15, 0, 0), new XYZ(3.15, 0, 8), beams[0]);
        AssertLine(new XYZ(2.85, 0, 0), new XYZ(2.85, 0, 8), beams[1]);
        Assert.All(beams, x => Assert.Equal(blockType.Id, x.GetTypeId()));
    }

    [Fact]
    public void TheRidgeStudCommandPlacesARidgeStudOfTheRidgeTypeAgainstThePickedStudRunningToThePickedEnd()
    {
        var ridgeType = _model.Document.Add(new FamilySymbol { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming) });
        var frame = StoredFrame();
        // The change is made on the read copy, so the frame is persisted again to store the ridge
        // type on the wall.
        frame.DefaultFrameInfo.RidgeSettings.TypeUID = ridgeType.UniqueId;
        using (new ModelChange(_model.Document))
            frame.PersistOn(frame.FramingHost, frame.LayerInfo.MainLayer);
        Pick(_studs[1], new XYZ(2, 0, 7.5));

        Assert.Equal(Result.Succeeded, Run(nameof(cInsertRidgeStud)));

        var ridge = Assert.Single(StoredFrame().AdditionalVerticalElements);
        Assert.Equal(AdditionalElementType.RidgeStud, ridge.ElementType);
        var beam = Assert.Single(ridge.CreatedSegment.GetAllBeams(_model.Document));
        Assert.Equal(ridgeType.Id, beam.GetTypeId());
        // The ridge stands against the picked stud at x 2, half its 0.5 width away at 1.75, and
        // spans 0 to 8.
        AssertLine(new XYZ(1.75, 0, 0), new XYZ(1.75, 0, 8), beam);
    }

    [Fact]
    public void TheFrameByLinesCommandPlacesMembersOfTheStudTypeAlongThePickedLinesOnly()
    {
        var line = _model.Document.Add(new ModelLine { Location = new LocationCurve(Line.CreateBound(new XYZ(1, 0, 0), new XYZ(3, 0, 8))) });
        // The first pick names the stud whose type the new member takes; then the wall and the
        // model line are picked.
        Pick(_studs[0]);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(_wall.Id, line.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cFrameByLines)));

        var member = Assert.Single(StoredFrame().AdditionalVerticalElements);
        Assert.Equal(AdditionalElementType.ByLine, member.ElementType);
        var beam = Assert.Single(member.CreatedSegment.GetAllBeams(_model.Document));
        // The one picked line yields one member, lying exactly along it from (1,0,0) to (3,0,8).
        AssertLine(new XYZ(1, 0, 0), new XYZ(3, 0, 8), beam);
        Assert.Equal(_studs[0].GetTypeId(), beam.GetTypeId());
    }

    /// <summary>A beam from outside the frame, 1 deep, across all its studs at 4 (with the others given), joined to it by the command.</summary>
    private FamilyInstance JoinExternalBeam(params Element[] others)
    {
        // The beam runs past both ends of the wall, from x -1 to 9 at height 4.
        var beam = _model.Member(new XYZ(-1, 0, 4), new XYZ(9, 0, 4));
        // The beam and any others are selected before the stud is picked, and the command joins
        // every selected beam to that stud's frame.
        _model.Select(others.Append(beam).ToArray());
        Pick(_studs[0]);
        Assert.Equal(Result.Succeeded, Run(nameof(cAddExternalElementsAssHorAdditional)));
        // Clears the selection so later picks start empty.
        _model.Select();
        return beam;
    }

    [Fact]
    public void AnExternalBeamJoinsTheFrameAsAnAdditionalHorizontalAndSplitsTheStudsItCrossesOneBesideTheFrameSplitsNone()
    {
        // This beam lies 3 off the wall plane, at height 6, parallel to the wall.
        var beside = _model.Member(new XYZ(-1, 3, 6), new XYZ(9, 3, 6));
        var count = MemberCount;

        var beam = JoinExternalBeam(beside);

        var frame = StoredFrame();
        // Both selected beams join as additional horizontals, with no create data since no
        // settings created them.
        Assert.Equal(2, frame.AdditionalHorizontalElements.Count);
        Assert.All(frame.AdditionalHorizontalElements, x => Assert.Null(x.CreateData));
        Assert.Equal(StudType.HorAdditionalElementStud, frame.FindAnySegmentByBeamUid(beam.UniqueId, out var type) == null ? StudType.INVALID : type);
        // Only the beam crossing the studs splits them: besides the beam itself, each of the five
        // studs gains one piece.
        Assert.Equal(count + 1 + _studs.Length, MemberCount);
        // The beam is 1 deep at z 4, so the stud at x 4 now ends at 3.5 and its upper piece starts
        // at 4.5.
        AssertLine(new XYZ(4, 0, 0), new XYZ(4, 0, 3.5), _studs[2]);
        var stud = frame.VerticalSegmentGroups[0].Segments[2].GetAllBeams(_model.Document);
        Assert.Equal(2, stud.Count);
        AssertLine(new XYZ(4, 0, 4.5), new XYZ(4, 0, 8), stud[1]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AJoinedExternalBeamIsTakenOffItsFrameKeptAsAFreeBeamOrDeleted(bool delete)
    {
        var beam = JoinExternalBeam();
        // The remove or delete command acts on this picked joined beam.
        Pick(beam);

        Assert.Equal(Result.Succeeded, Run(delete ? nameof(cDeleteExternalElementsAssHorAdditional) : nameof(cRemoveExternalElementsAssHorAdditional)));

        Assert.Empty(StoredFrame().AdditionalHorizontalElements);
        Assert.Equal(delete, _model.Document.GetElement(beam.Id) == null);
        // A removed beam is free again: the filter for line-based beams outside any frame accepts
        // it.
        if (!delete)
            Assert.True(new Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameLineBasedBeamSelectionFilter().AllowElement(beam));
    }

    [Fact]
    public void DeletingAnAdditionalElementDeletesAllItsRowsAndItsRecordAPlainStudIsRefused()
    {
        var data = new AdditionalElementCreateData();
        data.Settings.Settings.Array1.Number = 2;
        // Two rows with otherwise default settings, in the bay between the first two studs.
        using (new ModelChange(_model.Document))
            AdditionalElementsService.AddHorizontalElement(new FramingHost(_wall), StoredFrame(), _studs[0], _studs[1], data);
        var rows = Assert.Single(StoredFrame().AdditionalHorizontalElements).CreatedSegment.ProfileCurve.GetAllBeams(_model.Document, true);
        var count = MemberCount;
        Pick(_studs[3]);

        // A plain stud is no additional element, so the command cancels and deletes nothing.
        Assert.Equal(Result.Cancelled, Run(nameof(cDeleteAdditionalElementsOrBraceOrCopiedElements)));
        Assert.Equal(count, MemberCount);

        Pick(rows[1]);
        // Picking one row deletes both rows and the record.
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteAdditionalElementsOrBraceOrCopiedElements)));

        Assert.Empty(StoredFrame().AdditionalHorizontalElements);
        Assert.Equal(count - 2, MemberCount);
        Assert.All(rows, x => Assert.Null(_model.Document.GetElement(x.Id)));
    }
}
