/*
 * Runs frame-modifying and configuration-saving commands through Core on walls that carry stored
 * layer-frame records but no engine-laid frame. Each test checks that the command refuses, or does
 * nothing, for a selection it cannot use, and that the selection is empty after the run. Members
 * are tied to a wall only through StudInfo, so a selection can look like framed studs without any
 * frame being laid.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class FrameConfigurationCommandTests
{
    private readonly CopingModel _model = new CopingModel();

    private Wall FramedWall(params int[] layers)
    {
        // A wall 10 long along X; only its location is set, with no type.
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        // Stores one layer record per index given, each marked Frame and 0.5 wide, with Number
        // equal to its index, so the wall counts as framed in those layers; null is passed where
        // frame settings would go.
        StoredLayerFrames.StoreOn(wall, null, System.Array.ConvertAll(layers, i => new HostObjectLayerForConfig { LayerIndex = i, Number = i, Width = 0.5, FramingLayerType = FrameLayerType.Frame }));
        return wall;
    }

    /// <summary>A frame element of the wall's layer 1 lying along the wall, its middle at x.</summary>
    private FamilyInstance Stud(Wall wall, double x)
    {
        var stud = _model.Member(new XYZ(x - 1, 0, 0), new XYZ(x + 1, 0, 0));
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, "1");
        return stud;
    }

    private (Result Result, string Shown) Run(string action)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        // Shown returns the command's result together with whatever text the command displayed
        // while it ran.
        return CopingModel.Shown(() => { core.StartProtected(); return core.Result; });
    }

    [Theory]
    [InlineData(nameof(cModifyFrame))]
    [InlineData(nameof(cChangeFramingParametersDEBUG))]
    public void TheModifyFrameCommandsAskForASingleFrameElementWhereTwoAreSelected(string action)
    {
        var wall = FramedWall(1);
        // Two studs of the same wall layer, centred at x 0 and x 10.
        _model.Select(Stud(wall, 0), Stud(wall, 10));

        var (result, shown) = Run(action);

        Assert.Equal(Result.Succeeded, result);
        // The command shows its single-stud message, yet still reports Succeeded rather than
        // Cancelled.
        Assert.Contains(CopingModel.Text("messageSelectSingleStud"), shown);
        Assert.Empty(_model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }

    [Fact]
    public void TheSaveFramingAsConfigurationCommandSavesNothingForAFrameWithNoSettings()
    {
        var wall = FramedWall(1);
        _model.Select(wall);

        var (result, shown) = Run(nameof(cSaveFramingAsConfiguration));

        Assert.Equal(Result.Succeeded, result);
        // No frame settings were stored on the wall, since null was passed to StoreOn, so the
        // command saves nothing and shows no text.
        Assert.Empty(shown);
        Assert.Empty(_model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }

    [Fact]
    public void TheSaveOpeningConfigurationCommandCancelsForAnOpeningOfAHostFramedInMoreThanOneLayer()
    {
        // Records for layers 0 and 1 both stored; with more than one framed layer the command
        // returns Cancelled for the hosted window.
        var wall = FramedWall(0, 1);
        var window = _model.Document.Add(new FamilyInstance { Host = wall });
        _model.Select(window);

        Assert.Equal(Result.Cancelled, Run(nameof(cSaveOpeningConfiguration)).Result);
        Assert.Empty(_model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }
}
