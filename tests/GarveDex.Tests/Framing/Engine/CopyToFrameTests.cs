using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class CopyToFrameTests
{
    [Fact]
    public void TheCopyAndAddCommandCopiesAFramesPlateAndPutsTheCopyIntoTheFrame()
    {
        var model = new CopingModel();
        var doc = model.Document;
        doc.ActiveView = ViewSection.CreateDetail(doc, ElementId.InvalidElementId, new BoundingBoxXYZ());
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var cover = model.Member(new XYZ(0, 0, 9), new XYZ(10, 0, 9));
        StudInfo.PersistOn(cover, wall.UniqueId, string.Empty);
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = cover.UniqueId });
        new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "cover", ProfileCurve = curve }] } }
            .PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        var selection = model.UiApp.ActiveUIDocument.Selection;
        selection.SetElementIds([cover.Id]);
        selection.AddPick(new XYZ(0, 0, 0));
        selection.AddPick(new XYZ(0, 2, 0));

        var core = new Core { UiApp = model.UiApp, Action = nameof(cCopyAndAddToFrame), TransactionName = nameof(cCopyAndAddToFrame) };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        var copy = Assert.Single(doc.Elements.OfType<FamilyInstance>(), x => x.Id != cover.Id);
        Assert.Equal(2.0, ((LocationCurve)copy.Location).Curve.GetEndPoint(0).Y, 6);
        var copied = Assert.Single(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall)).ExternalAdditionalFrameElements.CopiedFrameElements.Elements);
        Assert.Equal(copy.UniqueId, copied.UniqueId);
        Assert.Equal(StudType.TopCover, copied.StudType);
        Assert.Equal(copy.UniqueId, StudInfo.GetStudInfoFromElement(copy).StudUid);
    }
}
