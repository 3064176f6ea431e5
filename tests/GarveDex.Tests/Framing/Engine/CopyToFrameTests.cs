/*
 * Runs the copy commands against a wall whose stored TotalFrame lists one top cover member. The
 * tests read back the frame's record of copied elements and the StudInfo on each copy. The
 * constructor makes a detail section the active view, then builds the wall, the cover member and
 * the frame. One test copies through the command's own point picks. The other copies elements
 * beforehand and hands the copies to the command as the selection.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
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
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;
    private readonly FamilyInstance _cover;

    public CopyToFrameTests()
    {
        var doc = _model.Document;
        // The commands below run with this detail section as the active view.
        using (new ModelChange(doc))
            doc.ActiveView = ViewSection.CreateDetail(doc, ElementId.InvalidElementId, new BoundingBoxXYZ());
        _wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        // A member 10 long at height 9, tagged as belonging to the wall.
        _cover = FrameElement(new XYZ(0, 0, 9));
        var curve = new ProfileCurve();
        // The frame links the member through a FramingBeam whose UID is the element's UniqueId.
        // That link is what makes it one of the frame's own elements.
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = _cover.UniqueId });
        using (new ModelChange(doc))
            new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "cover", ProfileCurve = curve }] } }
                .PersistOn(new FramingHost(_wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
    }

    /// <summary>
    /// Places a member 10 long along x from start and stores StudInfo naming the wall's UniqueId
    /// with an empty second value.
    /// </summary>
    private FamilyInstance FrameElement(XYZ start)
    {
        var element = _model.Member(start, start + new XYZ(10, 0, 0));
        using (new ModelChange(element.Document))
            StudInfo.PersistOn(element, _wall.UniqueId, string.Empty);
        return element;
    }

    private Result Run(string action)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>
    /// Fails unless the wall has exactly one frame holding exactly one copied element.
    /// </summary>
    private CopiedFrameElementsRepository.CopiedFrameElement StoredCopy() =>
        Assert.Single(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall)).ExternalAdditionalFrameElements.CopiedFrameElements.Elements);

    [Fact]
    public void TheCopyAndAddCommandCopiesAFramesPlateAndPutsTheCopyIntoTheFrame()
    {
        var selection = _model.UiApp.ActiveUIDocument.Selection;
        selection.SetElementIds([_cover.Id]);
        // The picks from (0,0,0) to (0,2,0) give the move, so the copy lands 2 along y.
        selection.AddPick(new XYZ(0, 0, 0));
        selection.AddPick(new XYZ(0, 2, 0));

        Assert.Equal(Result.Succeeded, Run(nameof(cCopyAndAddToFrame)));

        // The only family instance besides the cover is the copy.
        var copy = Assert.Single(_model.Document.Elements.OfType<FamilyInstance>(), x => x.Id != _cover.Id);
        Assert.Equal(2.0, ((LocationCurve)copy.Location).Curve.GetEndPoint(0).Y, 6);
        var copied = StoredCopy();
        Assert.Equal(copy.UniqueId, copied.UniqueId);
        // The copy is recorded in the cover's role, and its StudInfo now names its own UniqueId.
        Assert.Equal(StudType.TopCover, copied.StudType);
        Assert.Equal(copy.UniqueId, StudInfo.GetStudInfoFromElement(copy).StudUid);
    }

    [Fact]
    public void TheAddCopiedCommandAddsOnlyCopiesOfTheFramesOwnElements()
    {
        // Tagged with the wall like the cover, but absent from the frame's beams.
        var notInFrame = FrameElement(new XYZ(0, 0, 5));
        // Both are copied 3 along y. The test takes the copies in the order given, cover first.
        var copies = ModelChange.Made(_model.Document, () => ElementTransformUtils.CopyElements(_model.Document, [_cover.Id, notInFrame.Id], new XYZ(0, 3, 0)).ToList());
        _model.UiApp.ActiveUIDocument.Selection.SetElementIds(copies);

        Assert.Equal(Result.Succeeded, Run(nameof(cAddCopiedElementToFrame)));

        Assert.Equal(_model.Document.GetElement(copies[0]).UniqueId, StoredCopy().UniqueId);
        // The second copy is left out of the frame and keeps the StudInfo copied from notInFrame,
        // which names that original.
        Assert.Equal(notInFrame.UniqueId, StudInfo.GetStudInfoFromElement(_model.Document.GetElement(copies[1])).StudUid);
    }
}
