/*
 * Runs each cut, uncut and trim command through Core on a CopingModel of beams given by their plan
 * end points. The cut tests check the resulting solid and void cuts; the trim tests check the
 * picked beam's new end points. Some tests add cuts first, inside a ModelChange, so the commands
 * have cuts to remove or turn round. Input is either a preset selection through Select or queued
 * picks. The trim commands take picks that carry both a point and an element.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class CutTrimBeamsCommandTests
{
    static Result Run(CopingModel model, string action)
    {
        var core = new Core { UiApp = model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>
    /// The trim commands pick the beam end from the point and the element from the id.
    /// </summary>
    static void Pick(CopingModel model, XYZ point, Element element) => model.UiApp.ActiveUIDocument.Selection.AddPick(point, element.Id);

    /// <summary>
    /// Arrays, so Assert.Equal compares the cutting elements as a sequence.
    /// </summary>
    static ElementId[] Solids(Element element) => SolidSolidCutUtils.GetCuttingSolids(element).ToArray();

    static ElementId[] Voids(Element element) => InstanceVoidCutUtils.GetCuttingVoidInstances(element).ToArray();

    [Fact]
    public void CutBeamsCutsTheSelectedBeamWithTheBeamsItMeets()
    {
        var model = new CopingModel();
        // beam runs along x from 0 to 10. across crosses its middle at x 5, and away lies parallel
        // 20 off and meets nothing.
        var beam = model.Beam(0, 0, 10, 0);
        var across = model.Beam(5, -5, 5, 5);
        var away = model.Beam(0, 20, 10, 20);
        model.Select(beam);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cCutBeams)));

        // Only the selected beam is cut; across gains no cut of its own.
        Assert.Equal(new[] { across.Id }, Solids(beam));
        Assert.Empty(Solids(across));
        Assert.Empty(Solids(away));
    }

    [Fact]
    public void CutBeamsWithVoidCutsThePickedBeamWithVoidsOnly()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var across = model.Beam(5, -5, 5, 5);
        model.UiApp.ActiveUIDocument.Selection.AddPick(beam.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cCutBeamsWithVoid)));

        // across now cuts beam as a void, and no solid cut is added.
        Assert.Equal(new[] { across.Id }, Voids(beam));
        Assert.Empty(Solids(beam));
    }

    [Fact]
    public void CutBeamEndsCutsThePickedBeamWithTheFramingAtItsEndsInsteadOfTheOtherWayRound()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var atEnd = model.Beam(10, -5, 10, 5);
        var acrossMiddle = model.Beam(5, -5, 5, 5);
        using (new ModelChange(model.Document))
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, atEnd, beam);
        model.UiApp.ActiveUIDocument.Selection.AddPick(beam.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cCutBeamEnds)));

        // beam is now cut by atEnd at x 10. acrossMiddle at x 5 is not an end and stays uncut.
        Assert.Equal(new[] { atEnd.Id }, Solids(beam));
        Assert.Empty(Solids(atEnd));
        Assert.Empty(Solids(acrossMiddle));
    }

    [Fact]
    public void UnCutBeamsTakesAwayTheSolidAndVoidCutsBetweenThePickedBeamAndTheBeamsItMeets()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var across = model.Beam(5, -5, 5, 5);
        var other = model.Beam(8, -5, 8, 5);
        using (new ModelChange(model.Document))
        {
            // beam starts cut by across as a solid.
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, beam, across);
            // other starts void-cut by beam.
            InstanceVoidCutUtils.AddInstanceVoidCut(model.Document, other, beam);
        }
        model.UiApp.ActiveUIDocument.Selection.AddPick(beam.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cUnCutBeams)));

        Assert.Empty(Solids(beam));
        Assert.Empty(Voids(other));
    }

    [Fact]
    public void UnCutBeamEndsTakesAwayTheCutsAtThePickedBeamsEndsOnly()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var atEnd = model.Beam(10, -5, 10, 5);
        var acrossMiddle = model.Beam(5, -5, 5, 5);
        using (new ModelChange(model.Document))
        {
            // Both beams start cut by beam: one at its end at x 10, one across its middle at x 5.
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, atEnd, beam);
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, acrossMiddle, beam);
        }
        model.UiApp.ActiveUIDocument.Selection.AddPick(beam.Id);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cUnCutBeamEnds)));

        Assert.Empty(Solids(atEnd));
        // Only the cut at the end is removed; the one at the middle stays.
        Assert.Equal(new[] { beam.Id }, Solids(acrossMiddle));
    }

    [Fact]
    public void InverseCutsTurnsTheCutsBetweenThePickedBeamsRound()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var solidCutting = model.Beam(5, -5, 5, 5);
        var voidCut = model.Beam(8, -5, 8, 5);
        var notPicked = model.Beam(2, -5, 2, 5);
        using (new ModelChange(model.Document))
        {
            // beam starts cut by solidCutting and by notPicked, and voidCut starts void-cut by
            // beam.
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, beam, solidCutting);
            InstanceVoidCutUtils.AddInstanceVoidCut(model.Document, voidCut, beam);
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, beam, notPicked);
        }
        // notPicked is left out of the selection, so its cut is expected to stay as it was.
        model.Select(beam, solidCutting, voidCut);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cInverseCuts)));

        Assert.Equal(new[] { notPicked.Id }, Solids(beam));
        Assert.Equal(new[] { beam.Id }, Solids(solidCutting));
        // Each cut between picked beams is turned round: beam now cuts solidCutting, and voidCut
        // now void-cuts beam.
        Assert.Equal(new[] { voidCut.Id }, Voids(beam));
        Assert.Empty(Voids(voidCut));
        Assert.Empty(Solids(voidCut));
    }

    [Fact]
    public void TrimToFaceExtendsThePickedBeamsNearEndToThePickedFacesPlane()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var target = model.Beam(12, -5, 12, 5);
        // The point at x 9 picks beam's end at 10. The expected points place the beams at height
        // 10.
        Pick(model, new XYZ(9, 0, 10), beam);
        // This point lies at x 11.75, the plane the beam's end is expected to reach.
        Pick(model, new XYZ(11.75, 1, 10), target);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cTrimToFace)));

        var line = (Line)((LocationCurve)beam.Location).Curve;
        Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 0, 10)));
        Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(11.75, 0, 10)));
    }

    [Fact]
    public void TrimmExtendElementTrimsThePickedBeamsNearEndToTheSecondElementsNearerFace()
    {
        var model = new CopingModel();
        // The beam runs from 15 back to 0, so the pick at x 14 chooses its start.
        var beam = model.Beam(15, 0, 0, 0);
        var target = model.Beam(12, -5, 12, 5);
        Pick(model, new XYZ(14, 0, 10), beam);
        Pick(model, new XYZ(12, 3, 10), target);

        Assert.Equal(Result.Succeeded, Run(model, nameof(cTrimmExtendElement)));

        var line = (Line)((LocationCurve)beam.Location).Curve;
        // The start moves from 15 to 11.75 while the other end stays at 0.
        Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(11.75, 0, 10)));
        Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(0, 0, 10)));
    }

    [Fact]
    public void ARefusedOrCancelledPickEndsTheTrimCancelledWithNothingChanged()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var column = model.Column(12, 0);
        // The column is picked where the command expects the beam, which cancels the command
        // before the beam pick is used.
        Pick(model, new XYZ(12, 0, 5), column);
        Pick(model, new XYZ(9, 0, 10), beam);

        Assert.Equal(Result.Cancelled, Run(model, nameof(cTrimToFace)));

        var line = (Line)((LocationCurve)beam.Location).Curve;
        // The beam's end is still at 10, so nothing was changed.
        Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0, 10)));
    }
}
