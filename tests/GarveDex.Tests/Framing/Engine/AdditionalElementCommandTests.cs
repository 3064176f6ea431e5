/*
 * Checks that the command for changing additional elements cancels when the picked member is a
 * nogging row of its frame rather than an additional horizontal, and leaves the selection empty.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class AdditionalElementCommandTests
{
    [Fact]
    public void TheChangeAdditionalElementsCommandCancelsWhereThePickedLevelMemberIsNoAdditionalHorizontalOfItsFrame()
    {
        var model = new CopingModel();
        var wall = model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var nogging = model.Member(new XYZ(0, 0, 4), new XYZ(2, 0, 4));
        var curve = new ProfileCurve(Line.CreateBound(new XYZ(0, 0, 4), new XYZ(2, 0, 4)));
        // The row's profile curve holds the nogging beam, which ties the element to the nogging
        // segment stored below.
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(nogging, null));
        using (new ModelChange(model.Document))
        {
            // Records the nogging as hosted by the wall, so the pick belongs to the wall's frame
            // yet to no additional horizontal of it.
            StudInfo.PersistOn(nogging, wall.UniqueId, string.Empty);
            new TotalFrame { NoggingManagers = new NoggingManagers { Managers = [new NoggingsManager { Noggings = [new HorizontalFrameSegment { UID = "row", ProfileCurve = curve }] }] } }
                .PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        }
        model.UiApp.ActiveUIDocument.Selection.AddPick(nogging.Id);

        var core = new Core { UiApp = model.UiApp, Action = nameof(cChageAdditionalElements), TransactionName = nameof(cChageAdditionalElements) };
        core.StartProtected();

        // The result is Cancelled, and the selection is cleared.
        Assert.Equal(Result.Cancelled, core.Result);
        Assert.Empty(model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }
}
