/*
 * Tests the open-sheet command on a picked assembly. It runs without a transaction and activates a
 * sheet only for an assembly that carries persisted FrameAssemblyInfo. The sheet it opens is the
 * one with the lowest sheet number, not the one created first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class OpenSheetTests
{
    private readonly CopingModel _model = new CopingModel();

    /// <summary>
    /// One member 10 long is wrapped in an assembly of the member's category and then picked.
    /// Persisting the info is the only thing that marks the assembly as made by framing.
    /// </summary>
    private AssemblyInstance PickedAssembly(bool madeByFraming)
    {
        var member = _model.Member(XYZ.Zero, new XYZ(10, 0, 0));
        using var change = new ModelChange(_model.Document);
        var assembly = AssemblyInstance.Create(_model.Document, new[] { member.Id }, member.Category.Id);
        if (madeByFraming) FrameAssemblyInfoExtensions.Perist(new FrameAssemblyInfo(new GuidAndName()), assembly);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(assembly.Id);
        return assembly;
    }

    private ViewSheet Sheet(AssemblyInstance assembly, string number)
    {
        using var change = new ModelChange(_model.Document);
        var sheet = AssemblyViewUtils.CreateSheet(_model.Document, assembly.Id, ElementId.InvalidElementId);
        sheet.SheetNumber = number;
        return sheet;
    }

    private void OpenSheet()
    {
        // The command runs with no transaction started by Core.
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cOpenSheet), IsStartTransaction = false };
        core.StartProtected();
        Assert.Equal(Result.Succeeded, core.Result);
    }

    [Fact]
    public void APickedFramingAssemblyOpensItsFirstSheet()
    {
        var assembly = PickedAssembly(true);
        // B2 is created before A1, yet A1 is expected, so "first" means first by sheet number.
        Sheet(assembly, "B2");
        var first = Sheet(assembly, "A1");

        OpenSheet();

        Assert.Same(first, _model.UiApp.ActiveUIDocument.ActiveView);
    }

    [Fact]
    public void AnAssemblyTheFramingToolDidNotMakeOpensNothing()
    {
        Sheet(PickedAssembly(false), "A1");

        OpenSheet();

        // An ActiveView of null shows that no view was activated.
        Assert.Null(_model.UiApp.ActiveUIDocument.ActiveView);
    }
}
