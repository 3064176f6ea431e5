/*
 * Checks cCutWithBeamEnds two ways. Through Core, a preset selection makes the beam cut the
 * framing at its ends. Called directly on CutWithBeamEnds, a picked beam takes over an existing
 * cut with the framing at its end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class CutWithBeamEndsTests
{
    [Fact]
    public void TheSelectedBeamCutsTheFramingAtItsEndsOnly()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var atEnd = model.Beam(10, -5, 10, 5);
        var acrossMiddle = model.Beam(5, -5, 5, 5);
        model.Select(beam);
        var core = new Core { UiApp = model.UiApp, Action = nameof(cCutWithBeamEnds), TransactionName = "Cut" };

        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        // atEnd touches the beam's end at x 10 and is now cut by it; acrossMiddle at x 5 is not.
        Assert.Equal(new[] { beam.Id }, SolidSolidCutUtils.GetCuttingSolids(atEnd));
        Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(acrossMiddle));
        Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(beam));
        // The command leaves the selection empty.
        Assert.Empty(model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }

    [Fact]
    public void APickedBeamTakesOverTheCutsWithTheFramingAtItsEnds()
    {
        var model = new CopingModel();
        var beam = model.Beam(0, 0, 10, 0);
        var atEnd = model.Beam(10, -5, 10, 5);
        using (new ModelChange(model.Document))
            SolidSolidCutUtils.AddCutBetweenSolids(model.Document, beam, atEnd);
        model.UiApp.ActiveUIDocument.Selection.AddPick(beam.Id);

        // ModelChange.Made runs the call inside a model change and returns its result.
        Assert.Equal(Result.Succeeded, ModelChange.Made(model.Document, () => new CutWithBeamEnds(model.UiApp.ActiveUIDocument).CutBeamEnds()));

        Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(beam));
        Assert.Equal(new[] { beam.Id }, SolidSolidCutUtils.GetCuttingSolids(atEnd));
    }
}
