/*
 * Checks the guard rules of the coping actions by calling the ExternalCommand methods directly,
 * with no licence step in between. Wrong selections must give their message and change nothing. A
 * cancelled dialog must roll back. An Esc at a pick must end the command. Entered distances are
 * read in the document's display units. Each test queues its dialog answers through
 * CopingModel.Answer before calling the action, and then checks copings, parameters and
 * ModifiedElementIds.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.Revit.SortAndCope.ExternalCommands;
using Xunit;
using static GarveDex.Tests.SortAndCope.CopingModel;

namespace GarveDex.Tests.SortAndCope;

/// <summary>
/// The rules the coping actions rest on: what they refuse to work on, a cancelled dialog, the units of the
/// coping distance, the choices of the dialogs.
/// </summary>
[Collection("SortAndCope")]
public class CopingRuleTests
{
    [Fact]
    public void CopingBetweenWantsExactlyTwoBeams()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(10, 0, 10, 10);
        // Only one beam is selected, although two exist, so CopingBetween lacks its second main
        // beam.
        model.Select(main);

        var (result, shown) = Shown(() => ExternalCommandCopingBetween.CopingBetween(model.UiApp));

        // The refusal is reported as Succeeded, not Cancelled or Failed. Only the message and the
        // untouched model show that nothing ran.
        Assert.Equal(Result.Succeeded, result);
        Assert.Contains(Text("message010"), shown);
        Assert.Empty(joist.GetCopingIds());
        Assert.Empty(model.Document.ModifiedElementIds);
    }

    [Fact]
    public void CopingAlongWantsStructuralFraming()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 20, 0);
        // The column is in OST_StructuralColumns, not structural framing, so it does not count as
        // a valid selection for CopingAlong even though a beam passes under it.
        model.Select(model.Column(10, 0));

        var (_, shown) = Shown(() => ExternalCommandCopingAlong.CopingAlong(model.UiApp));

        Assert.Contains(Text("message011"), shown);
        Assert.Empty(beam.GetCopingIds());
    }

    [Fact]
    public void CopingTrussWantsOnlyTrusses()
    {
        var model = new CopingModel();
        // A chord usage makes CopingModel.Truss add the member as a top chord, so the truss is
        // valid on its own. The beam added to the selection is what makes it a mixed selection.
        var chord = model.Member(new XYZ(0, 0, 0), new XYZ(20, 0, 0), usage: StructuralInstanceUsage.TrussChord);
        model.Select(model.Truss(chord), model.Beam(0, 0, 20, 0));

        var (result, shown) = Shown(() => new ExternalCommandCopingTruss(model.UiApp).CopingAlong());

        // A mixed selection ends as Cancelled, unlike the Succeeded result of the refusal in
        // CopingBetweenWantsExactlyTwoBeams.
        Assert.Equal(Result.Cancelled, result);
        Assert.Contains(Text("message001"), shown);
    }

    [Fact]
    public void CancelledDialogRollsTheTransactionBack()
    {
        var model = new CopingModel();
        var main1 = model.Beam(0, 0, 20, 0);
        var main2 = model.Beam(0, 10, 20, 10);
        var joist = model.Beam(10, 0, 10, 10);
        model.Select(main1, main2);

        // Answer(false) presses Cancel on the parameters dialog. The two selected mains and the
        // joist spanning them would otherwise be coped.
        using (Answer(false))
            ExternalCommandCopingBetween.CopingBetween(model.UiApp);

        // IsModifiable false shows that no transaction was left open after the cancel, and the
        // empty ModifiedElementIds shows that nothing was committed.
        Assert.False(model.Document.IsModifiable);
        Assert.Empty(joist.GetCopingIds());
        Assert.Empty(model.Document.ModifiedElementIds);
    }

    [Fact]
    public async System.Threading.Tasks.Task EscapeAtAPickCancelsCope()
    {
        var model = new CopingModel();
        model.Beam(0, 0, 20, 0);
        var joist = model.Beam(10, -10, 10, 0);
        // Only one pick is queued. The second pick the command asks for finds none and reads as
        // Esc.
        model.UiApp.ActiveUIDocument.Selection.AddPick(joist.Id);

        // The joist, then Esc. A command that asks again after Esc never ends: the wait tells it.
        var cope = System.Threading.Tasks.Task.Run(() => ExternalCommandCope.CopeSelected(model.UiApp));

        // WhenAny returns the delay task if the command is still asking after 10 seconds.
        // Assert.Same then fails instead of the test hanging.
        Assert.Same(cope, await System.Threading.Tasks.Task.WhenAny(cope, System.Threading.Tasks.Task.Delay(10000)));
        Assert.Equal(Result.Cancelled, await cope);
        Assert.Empty(joist.GetCopingIds());
        Assert.Empty(model.Document.ModifiedElementIds);
    }

    [Fact]
    public void CopingDistanceIsGivenInTheDocumentsUnits()
    {
        // An imperial document is used, so the entered distance is not read as millimetres.
        var model = new CopingModel(DisplayUnit.IMPERIAL);
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(5, -10, 5, 0);
        model.Select(main);

        using (Answer(true, ("CopingDistanceTo", "1")))
            ExternalCommandCopingAlong.CopingAlong(model.UiApp);

        // The entered "1" is stored as 1/12 of an internal foot, about 0.0833, which is one inch.
        Assert.Equal(1 / 12.0, Parameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void AskewJoistIsExtendedFurtherThanAcrossTheMainBeam()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        // The joist runs from (0,-10) to (10,0), so it meets the main beam at 45 degrees.
        var joist = model.Beam(0, -10, 10, 0);
        model.Select(main);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingAlong.CopingAlong(model.UiApp);

        Assert.Equal(Ids(main), Copings(joist));
        // Both members have half-width 0.25. The main's half-width measured along the joist is
        // 0.25/sin45 ≈ 0.354. The joist's far corner needs another 0.25/tan45 = 0.25. The
        // extension is therefore ≈ 0.604, where a square joist would get 0.25.
        Assert.Equal(0.25 / System.Math.Sin(System.Math.PI / 4) + 0.25 / System.Math.Tan(System.Math.PI / 4), Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
    }

    [Fact]
    public void ChangeCopingDistanceOfAllSelectedElementsLeavesTheOthers()
    {
        var model = new CopingModel();
        var selected = model.Beam(0, 0, 20, 0);
        var other = model.Beam(0, 10, 20, 10);
        using (new ModelChange(model.Document))
            selected.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(30 / 304.8);
        model.Select(selected);

        // CopingDistanceAll set to true changes the selected beam even though its 30 mm does not
        // match the "from" value of 20. CopingInSelectedElements limits the change to the
        // selection.
        using (Answer(true, ("CopingDistanceFrom", "20"), ("CopingDistanceTo", "40"), ("CopingDistanceAll", "true"),
                   ("CopingInAllProject", "false"), ("CopingInSelectedElements", "true")))
            new ExternalCommandChangeCopingDistance().ChangeCopingDistance(new System.Collections.Generic.Dictionary<string, object>(), model.UiApp);

        Assert.Equal(40 / 304.8, Parameter(selected, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
        // The other beam is not selected, so it keeps its original 0.
        Assert.Equal(0, Parameter(other, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void RemoveCopingsCanKeepTheExtensions()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(5, -10, 5, 0);
        // The coping and the extension of 0.25 are set up in their own committed change before the
        // command runs.
        using (new ModelChange(model.Document))
        {
            joist.AddCoping(main);
            joist.get_Parameter(BuiltInParameter.END_EXTENSION).Set(0.25);
        }
        model.Select(joist);

        // The dialog is given new extensions of 100 and 200. The checked checkBoxNotChange must
        // make the command ignore them.
        using (Answer(true, ("tbStartExtension", "100"), ("tbEndExtension", "200"), ("checkBoxNotChange", "true")))
            ExternalCommandRemoveCopings.RemoveCopings(model.UiApp);

        Assert.Empty(joist.GetCopingIds());
        // The end extension keeps the 0.25 set before the command, not the 200 entered in the
        // dialog.
        Assert.Equal(0.25, Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
    }

    [Fact]
    public void TrussChordsMeetingEachOtherAreNotCoped()
    {
        var model = new CopingModel();
        var bottom = model.Member(new XYZ(0, 0, 0), new XYZ(20, 0, 0), usage: StructuralInstanceUsage.TrussChord);
        // The two chords share the origin, so they meet. Both are chords, and neither copes the
        // other.
        var top = model.Member(new XYZ(0, 0, 0), new XYZ(10, 0, 5), usage: StructuralInstanceUsage.TrussChord);
        model.Select(model.Truss(bottom, top));

        using (Answer(true, ("CopingDistanceTo", "25")))
            new ExternalCommandCopingTruss(model.UiApp).CopingAlong();

        Assert.Empty(top.GetCopingIds());
        Assert.Empty(bottom.GetCopingIds());
    }

    [Fact]
    public void TrussMemberWithoutSectionWidthIsListedAsAWarning()
    {
        var model = new CopingModel();
        var bottom = model.Member(new XYZ(0, 0, 0), new XYZ(20, 0, 0), usage: StructuralInstanceUsage.TrussChord);
        // With b set to 0, Member skips AddSection. The diagonal gets a zero width and no solid.
        var diagonal = model.Member(new XYZ(0, 0, 0), new XYZ(10, 0, 5), b: 0, usage: StructuralInstanceUsage.TrussWeb);
        model.Select(model.Truss(bottom, diagonal));
        var listed = new System.Collections.Generic.List<long>();

        // Two timers run at once. The first answers the ParametersForm, and the second catches the
        // later form that holds a DataGridView.
        using (Answer(true, ("CopingDistanceTo", "25")))
        using (Answer(form => form.Controls.OfType<System.Windows.Forms.DataGridView>().Any(), form =>
        {
            foreach (System.Windows.Forms.DataGridViewRow row in form.Controls.OfType<System.Windows.Forms.DataGridView>().Single().Rows)
                listed.Add((long)row.Cells["ElementId"].Value);
            form.Close();
        }))
            new ExternalCommandCopingTruss(model.UiApp).CopingAlong();

        // Distinct allows the same member to appear in more than one row. Only the diagonal may be
        // listed.
        Assert.Equal(new[] { diagonal.Id.Value }, listed.Distinct());
        // The listed member is still coped by the bottom chord, so the warning does not stop the
        // action.
        Assert.Equal(Ids(bottom), Copings(diagonal));
    }

    [Fact]
    public void ColumnCommandsWantASelection()
    {
        var model = new CopingModel();
        var column = model.Column(10, 0);
        model.Beam(0, 0, 20, 0);

        // Nothing is selected, although a column and a beam are present.
        var (_, shown) = Shown(() => ExternalCommandCopingColumns.CopingColumns2Beams(model.UiApp));

        Assert.Contains(Text("message007"), shown);
        Assert.Empty(column.GetCopingIds());
    }
}
