using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class UpdateFrameTests
{
    [Fact]
    public void TheUpdateFrameCommandStoresTheSelectedHostsFrameAnew()
    {
        var model = new CopingModel();
        var wall = model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "cover" }] } }
            .PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        var core = new Core { UiApp = model.UiApp, Action = nameof(cUpdateFrame), TransactionName = nameof(cUpdateFrame) };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        Assert.Contains(wall.Id, model.Document.ModifiedElementIds);
        Assert.Equal("cover", Assert.Single(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall)).GetTopCoverPlateSegments()).UID);
    }
}
