/*
 * Checks how a floor's frame is laid again by an update after the floor's shape changes, or after
 * its members were moved, deleted, restored, aligned or added by other commands. Each test gets
 * its own FrameLayersTests floor framed with one nogging row and disposes it afterwards. Members
 * takes a rounded, ordered snapshot of every member's ends, so a test can compare layouts before
 * and after an update or check exact coordinates. Commands run through Core by class name and read
 * elements either preselected by Run or queued as picks on the selection.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// The frame's update on the floor of <see cref="FrameLayersTests"/> framed with a row of noggings (<see cref="NoggingRow"/>).
/// </summary>
public class UpdateFrameTests : IDisposable
{
    /// <summary>
    /// Holds the model and floor every test works on; it is disposed with this class.
    /// </summary>
    private readonly FrameLayersTests _layers = new();

    /// <summary>
    /// The tests treat these as ordered along X: index 1 is the joist at 2 and index 3 the one at
    /// 6.
    /// </summary>
    private readonly FamilyInstance[] _joists;

    /// <summary>
    /// Each test frames the floor afresh with the nogging row and keeps its joists.
    /// </summary>
    public UpdateFrameTests() => _joists = _layers.FrameJoists(NoggingRow);

    /// <summary>
    /// A row of noggings 3 over the joists' bottom: the floor framed so has plates along it at y 0.075 and 5.925, joists
    /// across it at x 0.075, 2, 4, 6, 8 and 9.925 from y 0.15 to 5.85, and a nogging at y 3.15 from x 0.15 to 9.85.
    /// </summary>
    internal static void NoggingRow(FrameConfigurationInfo config) => config.NoggingsConfiguration.Noggings.Add(
        new NoggingInfo { InsertNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) { Number = 1, Offset = 3, Spacing = 2 } });

    public void Dispose() => _layers.Dispose();

    /// <summary>The members in the document: where each starts and ends (x, y), those along the floor (plates, noggings) first.</summary>
    internal static (double, double, double, double)[] Members(Document doc) => doc.Elements.OfType<FamilyInstance>()
        .Select(x => ((LocationCurve)x.Location).Curve).Select(x => (x.GetEndPoint(0), x.GetEndPoint(1)))
        .Select(x => (Math.Round(x.Item1.X, 3), Math.Round(x.Item1.Y, 3), Math.Round(x.Item2.X, 3), Math.Round(x.Item2.Y, 3)))
        .OrderBy(x => x.Item2 == x.Item4 ? 0 : 1).ThenBy(x => x.Item2).ThenBy(x => x.Item1).ToArray();

    /// <summary>The floor's shape becomes the rectangle from x, y, <paramref name="length"/> along X and <paramref name="width"/> along Y.</summary>
    private static void Shape(Floor floor, double x, double y, double length, double width = 6)
    {
        // The corners go round the rectangle in order, so each edge joins one corner to the next
        // and the last wraps to the first through (i + 1) % 4.
        var corners = new[] { new XYZ(x, y, 0), new XYZ(x + length, y, 0), new XYZ(x + length, y + width, 0), new XYZ(x, y + width, 0) };
        // Cleared first, so the floor holds only the new extrusion, 0.9 high.
        floor.Geometry.Clear();
        floor.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));
    }

    /// <summary>Runs the action on the elements selected (none, where none given) and those picked next.</summary>
    private Autodesk.Revit.UI.Result Run(string action, params Element[] selected)
    {
        _layers._model.Select(selected);
        var core = new Revit.FloorPlus.Core { UiApp = _layers._model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void UpdatingTheFrameOfAFloorMadeLongerLaysItsPlatesJoistsAndNoggingsToTheNewEdgeAtItsSpacing()
    {
        // The floor grows from 10 to 14 along X and keeps its width of 6.
        Shape(_layers._floor, 0, 0, 14);

        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));

        var members = Members(_layers._model.Document);
        // Members puts lines of constant y first, ordered by y, so the first three are the two
        // plates and the nogging. The plates now span 0 to 14, and the nogging runs 0.15 to 13.85,
        // still at 3.15.
        Assert.Equal(new[] { (0.0, 0.075, 14.0, 0.075), (0.15, 3.15, 13.85, 3.15), (0, 5.925, 14, 5.925) }, members.Take(3));
        // Joists continue at spacing 2 up to 12, and the rim sits at 14 - 0.075 = 13.925.
        Assert.Equal(new[] { 0.075, 2, 4, 6, 8, 10, 12, 13.925 }, members.Skip(3).Select(x => x.Item1));
    }

    [Fact]
    public void JoistsMovedDeletedRestoredOrAddedByMaxSpacingStayAsTheyAreThroughALaterUpdate()
    {
        var doc = _layers._model.Document;
        // The layout as first framed, which the restores below must reach again.
        var laid = Members(doc);
        // Queues one pick per element, in order, for the next command.
        void Picks(params Element[] elements) => elements.ToList().ForEach(x => _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(x.Id));
        // Checks that cUpdateFrame succeeds and leaves every member as it was.
        void UpdatedUnchanged()
        {
            var before = Members(doc);
            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));
            Assert.Equal(before, Members(doc));
        }

        Picks(_joists[3]);
        // Deletes the joist at 6.
        _layers.Run(nameof(cDeleteElements));
        Picks(_joists[1]);
        // 152.4 mm is 0.5 ft, so the joist at 2 moves to 2.5.
        using (SortAndCope.CopingModel.Answer(true, (MoveStudService.DistanceKey, "152.4")))
            _layers.Run(nameof(Revit.FloorPlus.Commands.Studs.cMoveStuds));
        // Joists after the three members along X: 6 is gone and 2 has become 2.5.
        Assert.Equal(new[] { 0.075, 2.5, 4, 8, 9.925 }, Members(doc).Skip(3).Select(x => x.Item1));
        UpdatedUnchanged();

        Picks(_joists[1]);
        _layers.Run(nameof(Revit.FloorPlus.Commands.Studs.cRestoreMovedStuds));
        // Restoring both the moved and the deleted joist returns the laid layout.
        _layers.Run(nameof(cRestoreDeletedElements));
        Assert.Equal(laid, Members(doc));
        UpdatedUnchanged();

        Picks(_joists[3]);
        _layers.Run(nameof(cDeleteElements));
        // Deleting the joist at 6 again leaves a bay from 4 to 8, 4 wide against spacing 2.
        // Filling it evenly adds a joist at 6, giving the laid layout once more.
        _layers.Run(nameof(cUpdateFrameByMaxSpacing));
        Assert.Equal(laid, Members(doc));
        UpdatedUnchanged();
    }

    [Fact]
    public void AligningTheNoggingsOfAFloorWithThoseOfAnotherLaysThemInLine()
    {
        var doc = _layers._model.Document;
        // A second floor of the same type; Shape then makes it 10 x 6 from x 20, y 1.
        var other = _layers.NewFloor((FloorType)doc.GetElement(_layers._floor.GetTypeId()), 20);
        Shape(other, 20, 1, 10);
        // Framed with the same row, its nogging lies at 1 + 0.15 + 3 = 4.15, which is 1 off the
        // first floor's 3.15.
        Run(nameof(cFrameWall), other);
        // Finds the single member starting at the given x. The noggings start 0.15 in from each
        // floor's edge, where no plate or joist begins.
        Element Nogging(double x) => doc.Elements.OfType<FamilyInstance>().Single(e => Math.Abs(((LocationCurve)e.Location).Curve.GetEndPoint(0).X - x) < 1e-6);
        Assert.Equal(4.15, ((LocationCurve)Nogging(20.15).Location).Curve.GetEndPoint(0).Y, 6);
        // The reference is picked first, from the first floor, and the nogging to align second.
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(Nogging(0.15).Id);
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(Nogging(20.15).Id);

        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, Run(nameof(cAllignNogging)));

        // The second floor's nogging now runs at y 3.15, in line with the first floor's.
        Assert.Contains((20.15, 3.15, 29.85, 3.15), Members(doc));
    }

    [Fact]
    public void ARowAddedByTheAddCommandWhoseArrayTypeIsSetThenItsNumberSpacingAndTypeChangedInItsTabIsLaidAgainWithThemOnOk()
    {
        // A 12 x 8 floor framed by cFrameWall: joists at x 20.075, 22, 24, ... from y 0.15 to 7.85.
        var doc = _layers._model.Document;
        var floor = _layers.NewFloor((FloorType)doc.GetElement(_layers._floor.GetTypeId()), 20, 12);
        // 12 x 8 from x 20, clear of the first floor.
        Shape(floor, 20, 0, 12, 8);
        var joists = _layers.FrameJoists(floor: floor);
        var host = new FramingHost(floor);
        // The row as cAddAditionalElement makes it (its window is WPF): the settings' arrays have no direction; two rows 2 apart.
        var data = new AdditionalElementCreateData { Settings = { Settings = { TypeUID = _layers._joist.UniqueId } } };
        // Adds the row between the joists at 22 and 24 inside a model change, which must report
        // success.
        Assert.True(ModelChange.Made(doc, () => AdditionalElementsService.AddHorizontalElement(host, TotalFrameUtils.GetTotalFramesFromElement(floor).Single(), joists[1], joists[2], data)));
        // A framing type distinct from the joist's, so the edited rows can be told from the others
        // by type.
        var blocking = doc.Add(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
        // The row's member at y 2.15 is picked for the change command.
        var picked = doc.Elements.OfType<FamilyInstance>().Single(x => Math.Abs(((LocationCurve)x.Location).Curve.GetEndPoint(0).Y - 2.15) < 1e-6);
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(picked.Id);
        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, Run(nameof(cChageAdditionalElements)));

        // Its window (WPF) shows the element's tab, whose rows are those of the element's NoggingInfoVM
        // (HorizontalAdditonalNoggingVmFactory), a row's change passed to its PropertyChangedMy; a read-only row can't be
        // edited; OK writes them back and updates the frame.
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor));
        var element = frame.AdditionalHorizontalElements.Single();
        // The tab's view model is built from the stored element's settings, as the window builds
        // it.
        var tab = new HorAdditionalElementVM(element.CreateData.Settings.Settings, frame.GetConfigurationType(), frame.CommonWallFrameInfo.Filter);
        tab.CreateRuleParameters(doc, null, StructuralMaterialType.Wood);
        // The rows of the first array, grouped under ArrayN1.
        var array = ((RuleParameterGroup)tab.RuleParameters.FindParameter("ArrayN1")).GroupParameters;
        RuleParameterExtended Editable(string name)
        {
            Assert.False(array.FindParameter(name).ReadOnly, name + " is read-only");
            return array.FindParameter(name);
        }
        // The number row is read-only until the array's direction is set on the next line;
        // Editable then checks each row is open.
        Assert.True(array.FindParameter("ruleArrayNumber1").ReadOnly);
        array.FindParameter("ruleArrayType1").ValueString = nameof(ArrayFromTopBottom.FromBottom);
        Editable("ruleArrayNumber1").ValueString = "3";
        // Spacing 1.5 and offset 1 are set as lengths through the document.
        Editable("ruleArraySpacing1").SetValueDoubleLength(doc, 1.5);
        Editable("ruleArrayOffset1").SetValueDoubleLength(doc, 1);
        // The beam type row's name carries the settings' group name as a prefix.
        tab.RuleParameters.FindParameter(element.CreateData.Settings.Settings.GroupName + "ruleBeamType").ValueString = blocking.UniqueId;
        // Writes the rows back into the settings, and the update below then lays the row as OK
        // would.
        tab.UpdateFromRuleParameters(doc);
        using (new ModelChange(doc))
            FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);

        // Rows start at 0.15 + 1 = 1.15 and step 1.5 to 2.65 and 4.15. Each spans 22.075 to
        // 23.925, between the faces of the joists at 22 and 24.
        Assert.Equal(new[] { (22.075, 1.15, 23.925, 1.15), (22.075, 2.65, 23.925, 2.65), (22.075, 4.15, 23.925, 4.15) },
            Members(doc).Where(x => x.Item2 == x.Item4 && x.Item1 > 22 && x.Item1 < 23));
        // All three rows take the blocking type.
        Assert.Equal(3, doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == blocking.Id));
    }

    [Fact]
    public void ABeamJoinedFromOutsideStaysOnTheFrameAndCutsTheJoistsItCrossesAgainThroughAnUpdate()
    {
        var doc = _layers._model.Document;
        // A beam across x 1 to 9 at y 3 and z 0.4, with h 0.5.
        var beam = _layers._model.Member(new XYZ(1, 3, 0.4), new XYZ(9, 3, 0.4), h: 0.5);
        _layers._model.Select(beam);
        // The beam is preselected and a joist of the floor is picked, which ties the beam to that
        // floor's frame.
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(_joists[1].Id);
        var core = new Revit.FloorPlus.Core { UiApp = _layers._model.UiApp, Action = nameof(cAddExternalElementsAssHorAdditional), TransactionName = "" };
        core.StartProtected();
        // The layout right after the join, which the update must keep.
        var cut = Members(doc);

        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));

        Assert.Equal(cut, Members(doc));
        // The joist at 4 is cut 0.25 either side of the beam's line at y 3: it ends at 2.75 and
        // starts again at 3.25.
        Assert.Equal(new[] { (4.0, 0.15, 4.0, 2.75), (4, 3.25, 4, 5.85) }, Members(doc).Where(x => x.Item1 == 4 && x.Item3 == 4));
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        // The stored element points to the beam itself, by its UniqueId.
        Assert.Equal(beam.UniqueId, frame.AdditionalHorizontalElements.Single().CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().UID);
        // No stored joist segment refers to an element that is gone from the document.
        Assert.All(frame.GetVerticalSegmentsSortedFromStart(doc).SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams), x => Assert.NotNull(x.GetBeam(doc)));
    }

    [Fact]
    public void AdditionalVerticalsAreLaidAgainByTheirJoistsToTheNewRimsOfAFloorMadeWiderOrAlongTheirLinesKeepingTheirElements()
    {
        var doc = _layers._model.Document;
        var host = new FramingHost(_layers._floor);
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        // Gives the joist type a double parameter b of 0.15.
        doc.GetElement(_joists[1].GetTypeId()).AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 0.15));
        // A support stud by the joist at 2, placed from a point at x 2.1, and then a vertical by
        // the next joist at 5.5.
        Assert.True(ModelChange.Made(_layers._model.Document, () => AdditionalElementsService.AddVerticalElement(host, frame, _joists[1], new XYZ(2.1, 3, 0.4), new AdditionalVerticalInfo(), AdditionalElementType.SupportStudVertical)));
        Assert.True(ModelChange.Made(_layers._model.Document, () => AdditionalElementsService.AddVerticalElement(host, frame, _joists[2], new XYZ(5.5, 3, 0.4), new AdditionalVerticalInfo(), AdditionalElementType.Vertical)));
        var block = new AdditionalVerticalBlockSettings();
        block.Block.Definition.Items.Add(new CustomJoinItem { JoinItemDefinition = new() { Count = 2, Width = 0.3 } });
        // A block of two items, each 0.3 wide, around x 6.5; its members lie at 6.35 and 6.65.
        Assert.True(ModelChange.Made(_layers._model.Document, () => AdditionalElementsService.AddVerticalBlock(host, frame, _joists[3], new XYZ(6.5, 3, 0.4), block)));
        var selection = _layers._model.UiApp.ActiveUIDocument.Selection;
        // A ridge stud by the joist at 8, picked near the far edge at y 5.8; the final check finds
        // it at 8.15.
        selection.AddPick(new XYZ(8, 5.8, 0.4), _joists[4].Id);
        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cInsertRidgeStud)));
        // A model line at x 9 from y 1 to 5. With the first joist picked before it, cFrameByLines
        // lays a member along it.
        var line = doc.Add(new ModelLine { Location = new LocationCurve(Line.CreateBound(new XYZ(9, 1, 0.4), new XYZ(9, 5, 0.4))) });
        selection.AddPick(_joists[0].Id);
        selection.AddPick(line.Id);
        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(Revit.FloorPlus.Commands.AddAdditional.cFrameByLines)));
        FamilyInstance[] Verticals() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).AdditionalVerticalElements
            .SelectMany(x => x.CreatedSegment.GetAllBeams(doc)).ToArray();
        // Element ids before the update, so the check below can confirm the update keeps the same
        // elements.
        var ids = Verticals().Select(x => x.Id).ToArray();
        // The floor widens from 6 to 8, and the line is lengthened to y 7.
        Shape(_layers._floor, 0, 0, 10, 8);
        using (new ModelChange(doc))
            ((LocationCurve)line.Location).Curve = Line.CreateBound(new XYZ(9, 1, 0.4), new XYZ(9, 7, 0.4));

        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));

        // The same elements, in the same order.
        Assert.Equal(ids, Verticals().Select(x => x.Id));
        // Vertical members off the joist positions. Those laid by joists now run 0.15 to 7.85, to
        // the new rims, while the one along the line follows it from 1 to 7.
        Assert.Equal(new[] { (2.15, 0.15, 2.15, 7.85), (5.5, 0.15, 5.5, 7.85), (6.35, 0.15, 6.35, 7.85), (6.65, 0.15, 6.65, 7.85), (8.15, 0.15, 8.15, 7.85), (9, 1, 9, 7) },
            Members(doc).Where(x => x.Item1 == x.Item3 && !new[] { 0.075, 2, 4, 6, 8, 9.925 }.Contains(x.Item1)));
        // The joist at 8 itself also reaches the new rim.
        Assert.Contains((8.0, 0.15, 8.0, 7.85), Members(doc));
    }
}
