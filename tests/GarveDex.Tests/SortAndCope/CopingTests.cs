/*
 * Checks the result of each coping action run without the licence step. Each test builds a small
 * model of beams, columns or a truss, selects or queues picks, and answers the parameters dialog
 * with a 25 mm coping distance. It then checks which members were coped by which, the coping
 * distance stored in internal feet, and the start and end extensions that reach the coping member.
 * Copings returns ids sorted by value, so the expected id arrays are listed in creation order. The
 * column tests instead load the host example's columns.json model and pick its elements by id.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.Revit.SortAndCope.ExternalCommands;
using Xunit;
using static GarveDex.Tests.SortAndCope.CopingModel;

namespace GarveDex.Tests.SortAndCope;

/// <summary>
/// What Core runs for each action, behind the licence: the copings each rule leaves, their coping distance
/// (given in the document's millimetres) and the extensions that bring the coped ends to the coping member.
/// </summary>
[Collection("SortAndCope")]
public class CopingTests
{
    /// <summary>
    /// 25 mm in internal feet, 25/304.8 ≈ 0.0820, which is the value every "25" entered in the
    /// dialog should be stored as.
    /// </summary>
    const double Mm25 = 25 / 304.8;

    [Fact]
    public void CopeCopesTheFirstPickedBeamByTheSecond()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(10, -10, 10, 0);
        // The picks are queued joist first, then main. The first pick is the member that gets
        // coped.
        model.UiApp.ActiveUIDocument.Selection.AddPick(joist.Id);
        model.UiApp.ActiveUIDocument.Selection.AddPick(main.Id);

        using (Answer(true, ("CopingDistanceTo", "25")))
            Assert.Equal(Result.Succeeded, ExternalCommandCope.CopeSelected(model.UiApp));

        Assert.Equal(Ids(main), Copings(joist));
        Assert.Empty(main.GetCopingIds());
        // The joist ends at y=0 on the main beam's centre line. It is extended by half the main's
        // default width, 0.5/2 = 0.25.
        Assert.Equal(0.25, Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
        Assert.Equal(Mm25, Parameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void CopingBetweenCopesTheBeamsSpanningTheTwoSelected()
    {
        var model = new CopingModel();
        var main1 = model.Beam(0, 0, 20, 0);
        // The second main beam is wider, b=0.8, so each end of the joist gets a different
        // extension.
        var main2 = model.Beam(0, 10, 20, 10, b: 0.8);
        var joist = model.Beam(10, 0, 10, 10);
        // This beam starts on main2 but goes away from main1, so it does not span the two selected
        // beams.
        var outside = model.Beam(5, 10, 5, 20);
        model.Select(main1, main2);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingBetween.CopingBetween(model.UiApp);

        Assert.Equal(Ids(main1, main2), Copings(joist));
        Assert.Empty(outside.GetCopingIds());
        // The start extension is 0.5/2 = 0.25, half of main1's width, and the end extension is
        // 0.8/2 = 0.4, half of main2's width.
        Assert.Equal(0.25, Parameter(joist, BuiltInParameter.START_EXTENSION), 9);
        Assert.Equal(0.4, Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
        Assert.Equal(Mm25, Parameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void CopingAlongCopesTheBeamsEndingOnTheSelectedOne()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        // The first beam ends on the main and the second starts on it. The crossing beam passes
        // through the main's middle with both ends off it, so only the first two qualify.
        var endingOn = model.Beam(5, -10, 5, 0);
        var startingOn = model.Beam(15, 0, 15, 10);
        var crossing = model.Beam(10, -5, 10, 5);
        model.Select(main);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingAlong.CopingAlong(model.UiApp);

        Assert.Equal(Ids(main), Copings(endingOn));
        Assert.Equal(Ids(main), Copings(startingOn));
        Assert.Empty(crossing.GetCopingIds());
        Assert.Empty(main.GetCopingIds());
        Assert.Equal(0.25, Parameter(endingOn, BuiltInParameter.END_EXTENSION), 9);
        // For the beam starting on the main, the extension goes to its start end, again half of
        // 0.5.
        Assert.Equal(0.25, Parameter(startingOn, BuiltInParameter.START_EXTENSION), 9);
        Assert.Equal(Mm25, Parameter(startingOn, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    // A main beam lower than the joists, so its long edges run through the joists that reach into it.
    static (CopingModel, FamilyInstance Main, FamilyInstance Joist, FamilyInstance Apart) AlongModel()
    {
        var model = new CopingModel();
        var main = model.Member(new XYZ(0, 0, 10), new XYZ(20, 0, 10), h: 0.8);
        var joist = model.Beam(5, -10, 5, 0);
        // This beam starts at y=5, well clear of the main's half-width of 0.25, so it does not
        // meet the main.
        var apart = model.Beam(5, 5, 5, 15);
        model.Select(main);
        return (model, main, joist, apart);
    }

    [Fact]
    public void CopingAlong1CopesTheBeamsMeetingTheSelectedOneByIt()
    {
        var (model, main, joist, apart) = AlongModel();

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingAlong2.CopingAlong2(false, model.UiApp);

        Assert.Equal(Ids(main), Copings(joist));
        Assert.Empty(apart.GetCopingIds());
        Assert.Empty(main.GetCopingIds());
        Assert.Equal(Mm25, Parameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void CopingAlong2CopesTheSelectedBeamByTheBeamsMeetingIt()
    {
        var (model, main, joist, apart) = AlongModel();

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingAlong2.CopingAlong2(true, model.UiApp);

        Assert.Equal(Ids(joist), Copings(main));
        Assert.Empty(joist.GetCopingIds());
        Assert.Equal(Mm25, Parameter(main, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void CopingSelectedCopesEachSelectedBeamByTheBeamsItsEndsMeet()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(5, -10, 5, 0);
        // This beam also ends on the main but is not selected, so it is left alone.
        var other = model.Beam(15, -10, 15, 0);
        model.Select(joist);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingSelected.CopingSelected(model.UiApp);

        Assert.Equal(Ids(main), Copings(joist));
        Assert.Empty(other.GetCopingIds());
        Assert.Empty(main.GetCopingIds());
        Assert.Equal(0.25, Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
        Assert.Equal(Mm25, Parameter(joist, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void CopingTrussCopesWebsByChordsAndFlatterWebsBySteeperOnes()
    {
        var model = new CopingModel();
        FamilyInstance Member(double x0, double z0, double x1, double z1, StructuralInstanceUsage usage) =>
            model.Member(new XYZ(x0, 0, z0), new XYZ(x1, 0, z1), usage: usage);
        var bottom = Member(0, 0, 20, 0, StructuralInstanceUsage.TrussChord);
        var top = Member(0, 5, 20, 5, StructuralInstanceUsage.TrussChord);
        var vertical = Member(10, 0, 10, 5, StructuralInstanceUsage.TrussWeb);
        // The diagonal runs from the bottom chord's start (0,0) to (10,5), where the vertical
        // meets the top chord.
        var diagonal = Member(0, 0, 10, 5, StructuralInstanceUsage.TrussWeb);
        model.Select(model.Truss(bottom, top, vertical, diagonal));

        using (Answer(true, ("CopingDistanceTo", "25")))
            Assert.Equal(Result.Succeeded, new ExternalCommandCopingTruss(model.UiApp).CopingAlong());

        Assert.Equal(Ids(bottom, top), Copings(vertical));
        // The diagonal is flatter than the vertical, so the vertical copes it as well as both
        // chords. The chords are never coped.
        Assert.Equal(Ids(bottom, top, vertical), Copings(diagonal));
        Assert.Empty(bottom.GetCopingIds());
        Assert.Empty(top.GetCopingIds());
        // Only the vertical's start extension, 0.25, is checked.
        Assert.Equal(0.25, Parameter(vertical, BuiltInParameter.START_EXTENSION), 9);
        Assert.Equal(Mm25, Parameter(diagonal, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void RemoveCopingsRemovesTheSelectedBeamsCopingsAndSetsTheirExtensions()
    {
        var model = new CopingModel();
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(5, -10, 5, 0);
        // The coping is added in its own committed change, so the command finds it already in the
        // model.
        using (new ModelChange(model.Document))
            joist.AddCoping(main);
        model.Select(joist);

        using (Answer(true, ("tbStartExtension", "100"), ("tbEndExtension", "200"), ("checkBoxNotChange", "false")))
            ExternalCommandRemoveCopings.RemoveCopings(model.UiApp);

        Assert.Empty(joist.GetCopingIds());
        // The entered 100 and 200 mm are stored as negative extensions in feet, -100/304.8 and
        // -200/304.8.
        Assert.Equal(-100 / 304.8, Parameter(joist, BuiltInParameter.START_EXTENSION), 9);
        Assert.Equal(-200 / 304.8, Parameter(joist, BuiltInParameter.END_EXTENSION), 9);
    }

    [Fact]
    public void ChangeCopingDistanceChangesTheDistancesEqualToTheFirstInTheProject()
    {
        var model = new CopingModel();
        var from = model.Beam(0, 0, 20, 0);
        var other = model.Beam(0, 10, 20, 10);
        var selected = model.Beam(0, 20, 20, 20);
        using (new ModelChange(model.Document))
        {
            // Only "from" holds the 20 mm that the dialog's "from" value matches. "other" holds 30
            // mm and "selected" keeps 0.
            from.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(20 / 304.8);
            other.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(30 / 304.8);
        }
        model.Select(selected);

        using (Answer(true, ("CopingDistanceFrom", "20"), ("CopingDistanceTo", "40"), ("CopingDistanceAll", "false"),
                   ("CopingInAllProject", "true"), ("CopingInSelectedElements", "false")))
            new ExternalCommandChangeCopingDistance().ChangeCopingDistance(new System.Collections.Generic.Dictionary<string, object>(), model.UiApp);

        Assert.Equal(40 / 304.8, Parameter(from, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
        Assert.Equal(30 / 304.8, Parameter(other, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
        // The selected beam is unchanged because CopingInSelectedElements is false and its 0 does
        // not match 20.
        Assert.Equal(0, Parameter(selected, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    // The host example's host/models/columns.json: a vertical column standing from 4 to 10 (its base and top
    // levels and offsets), two beams meeting its top, a beam passing under its foot, and a slanted column reaching
    // up to the first beam.
    static (CopingModel, FamilyInstance Column, FamilyInstance Slanted, FamilyInstance Beam1, FamilyInstance Beam2, FamilyInstance Under) ColumnModel()
    {
        var model = new CopingModel("columns.json");
        // Elements are taken by the ids they carry in columns.json. Each is cast straight to
        // FamilyInstance.
        FamilyInstance Get(long id) => (FamilyInstance)model.Document.GetElement(new ElementId(id));
        return (model, Get(9), Get(10), Get(6), Get(7), Get(8));
    }

    [Fact]
    public void CopingColumnsCopesEveryColumnByTheBeamsMeetingIt()
    {
        var (model, column, slanted, beam1, beam2, _) = ColumnModel();

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingColumns.CopingColumns(model.UiApp);

        Assert.Equal(Ids(beam1, beam2), Copings(column));
        // The slanted column is coped only by the first beam, the one it reaches up to.
        Assert.Equal(Ids(beam1), Copings(slanted));
        Assert.Empty(beam1.GetCopingIds());
        Assert.Equal(Mm25, Parameter(column, BuiltInParameter.STRUCTURAL_COPING_DISTANCE), 9);
    }

    [Fact]
    public void Coping2ColumnsCopesTheSelectedBeamsByTheColumnsTheyMeet()
    {
        var (model, column, slanted, beam1, beam2, under) = ColumnModel();
        // The beam under the column's foot is selected too. It must stay uncoped because it does
        // not meet a column.
        model.Select(beam1, beam2, under);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingColumns.Coping2Columns(model.UiApp);

        Assert.Equal(Ids(column, slanted), Copings(beam1));
        Assert.Equal(Ids(column), Copings(beam2));
        Assert.Empty(under.GetCopingIds());
        Assert.Empty(column.GetCopingIds());
    }

    [Fact]
    public void CopingColumns2BeamsCopesTheSelectedColumnsByTheBeamsTheyMeet()
    {
        var (model, column, slanted, beam1, beam2, _) = ColumnModel();
        model.Select(column);

        using (Answer(true, ("CopingDistanceTo", "25")))
            ExternalCommandCopingColumns.CopingColumns2Beams(model.UiApp);

        Assert.Equal(Ids(beam1, beam2), Copings(column));
        // Only the selected column is coped. The slanted one, which is not selected, is left
        // alone.
        Assert.Empty(slanted.GetCopingIds());
        Assert.Empty(beam1.GetCopingIds());
    }
}
