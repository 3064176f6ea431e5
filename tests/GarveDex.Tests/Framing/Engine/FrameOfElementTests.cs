/*
 * Tests how framing data stored on a host is read back from the elements linked to it. Each test
 * builds a wall along X in an in-memory document and stores layer frames on it through
 * StoredLayerFrames.StoreOn, with a dictionary of serialized parts keyed by a layer's DicNames.
 * Elements are linked to the wall with StudInfo.PersistOn, giving the wall's UniqueId and a layer
 * string, and those writes happen inside a ModelChange scope. The lookups under test resolve an
 * element back to its host, its layer's frame, its segments or its kind, and the filters decide
 * which elements pass.
 */
using System.Collections.Generic;
using System.IO;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class FrameOfElementTests
{
    /// <summary>
    /// One in-memory document per test instance; xUnit creates a new instance for each test, so
    /// elements never carry over between tests.
    /// </summary>
    private readonly Document _doc = new Document();

    /// <summary>
    /// Shorthand for a framed wall with no stored parts, only its layers.
    /// </summary>
    private Wall FramedWall(params HostObjectLayerForConfig[] layers) => FramedWall(new Dictionary<string, string>(), layers);

    /// <summary>
    /// Adds a wall 10 long along X and stores the given layers' frames on it. Parts maps a layer's
    /// DicNames key to the serialized XML of that part, so a test chooses exactly which pieces the
    /// read-back frame holds.
    /// </summary>
    private Wall FramedWall(Dictionary<string, string> parts, params HostObjectLayerForConfig[] layers)
    {
        var wall = _doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        StoredLayerFrames.StoreOn(wall, parts, layers);
        return wall;
    }

    [Fact]
    public void AFrameElementFindsItsHostAndTheFrameOfItsLayer()
    {
        // Two layers: index 0 is 0.05 wide sheeting and index 1 is the 0.5 wide frame core. The
        // widths show which frame a lookup returned.
        var sheeting = new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.05, FramingLayerType = FrameLayerType.Sheeting };
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        var wall = FramedWall(sheeting, core);
        // The stud names layer "0", so it belongs to the sheeting frame.
        var stud = _doc.Add(new FamilyInstance());
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, "0");
        // An empty layer string, which the test expects to resolve to the frame-type layer.
        var freeElement = _doc.Add(new FamilyInstance());
        using (new ModelChange(freeElement.Document))
            StudInfo.PersistOn(freeElement, wall.UniqueId, string.Empty);

        var ofStud = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(stud);
        var ofFreeElement = ExtractFrameRelatedDataFromElement.GetFrameFromStud(freeElement);

        // Traced: the stud's layer "0" gives the single frame of width 0.05, and the free
        // element's empty layer gives the Frame-type core. An element with no stored StudInfo
        // yields null.
        Assert.Same(wall, ofStud.FrameHost.DirectFrameHost);
        Assert.Equal(0.05, Assert.Single(ofStud.Frames).LayerInfo.GetCurrentLayerWidth());
        Assert.Equal(FrameLayerType.Frame, ofFreeElement.LayerInfo.MainLayer.FramingLayerType);
        Assert.Null(ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(_doc.Add(new FamilyInstance())));
    }

    [Fact]
    public void AFreeElementAddedToAFrameIsReadBackWithItsFrame()
    {
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        // Only added is listed in the external elements stored on the core. notAdded is linked to
        // the same wall but not listed, so the filter must reject it.
        var added = _doc.Add(new FamilyInstance());
        var notAdded = _doc.Add(new FamilyInstance());
        var external = new ExternalAdditionalFrameElements();
        external.AddedExternalFrameElements.Add(added, StudType.AddedExternalFreeFrameElement);
        // The external list is stored as serialized XML under the core's
        // ExternalAdditionalFrameElements key.
        var wall = FramedWall(new Dictionary<string, string> { { core.DicNames.ExternalAdditionalFrameElements, Serializer.SerializeXml(external) } }, core);
        using (new ModelChange(added.Document))
            StudInfo.PersistOn(added, wall.UniqueId, string.Empty);
        using (new ModelChange(notAdded.Document))
            StudInfo.PersistOn(notAdded, wall.UniqueId, string.Empty);
        var filter = new AddedExternalFreeFrameelementSelectionFilter();

        // Both elements point to the wall, so the filter's decision rests only on the stored list.
        // GetFrame leads from the listed element back to the wall.
        Assert.True(filter.AllowElement(added));
        Assert.False(filter.AllowElement(notAdded));
        Assert.Same(wall, filter.GetFrame(added).FramingHost.DirectFrameHost);
    }

    [Fact]
    public void AFramesProfileAndEndSegmentsAreReadBackAndFoundByUidPlateOrSide()
    {
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        // The plate curve carries beam "plate", so t2 can be found by beam UID as well as by its
        // own UID.
        var plate = new ProfileCurve();
        plate.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = "plate" });
        var topRight = new RightProfileSegmentGroup<TopProfileSegment> { Segments = [new TopProfileSegment { UID = "t2", ProfileCurve = plate }] };
        var bottomLeft = new LeftProfileSegmentGroup<BottomProfileSegment> { Segments = [new BottomProfileSegment { UID = "b1", ProfileCurve = new ProfileCurve() }] };
        // The top-right group, the bottom-left group and the side segments are stored as separate
        // serialized parts. The right end segment names t2 as its top.
        var wall = FramedWall(new Dictionary<string, string>
        {
            { core.DicNames.TopRightProfileSegmentGroup, Serializer.SerializeXml(topRight) },
            { core.DicNames.BottomLeftProfileSegmentGroup, Serializer.SerializeXml(bottomLeft) },
            { core.DicNames.SideSegments, Serializer.SerializeXml(new List<EndFrameSegment> { new EndFrameSegment { Side = FrameSide.Right, TopUID = "t2" } }) }
        }, core);

        // Assert.Single requires exactly one frame; only the core layer was stored.
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall));

        // Lookups are per kind: b1 is found as a bottom segment but t2 is not. The plate beam
        // leads to the top segment only, and only the right side holds an end segment.
        Assert.Equal("t2", frame.FindTopProfileSegment("t2").UID);
        Assert.Equal("b1", frame.FindBottomProfileSegment("b1").UID);
        Assert.Null(frame.FindBottomProfileSegment("t2"));
        Assert.Equal("t2", frame.FindTopProfileSegmentByBeamUid("plate").UID);
        Assert.Null(frame.FindBottomProfileSegmentByBeamUid("plate"));
        Assert.Equal("t2", frame.GetSideSegment(FrameSide.Right).TopUID);
        Assert.Null(frame.GetSideSegment(FrameSide.Left));
    }

    [Fact]
    public void DeletingDetailsOnAStudRemovesTheFramesFaceHostedDetailsOnItAndNoOthers()
    {
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        // The frame's detail list names "detail" and "elsewhere" but not "other".
        var manager = new AdditionalDetailsManager { AdditionalDetails = ["detail", "elsewhere"] };
        var wall = FramedWall(new Dictionary<string, string> { { core.DicNames.AdditionalElementsManager, Serializer.SerializeXml(manager) } }, core);
        // A vertical stud from z 0 to 8 that hosts the details.
        var stud = _doc.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 8))) });
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, string.Empty);
        var family = _doc.Add(new Family());
        // Setting the family's hosting behavior parameter to Face makes instances of faceBased
        // face-hosted details.
        family.AddParameter(new Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, StorageType.Integer, (int)FamilyHostingBehavior.Face));
        var faceBased = _doc.Add(new FamilySymbol { Family = family });
        // Builds a face-based instance with a given UniqueId, host and point.
        FamilyInstance Detail(string uid, Element host, XYZ at)
        {
            var detail = _doc.Add(new FamilyInstance { UniqueId = uid, Host = host, Location = new LocationPoint(at) });
            detail.SetTypeId(faceBased.Id);
            return detail;
        }
        // Three cases: one listed and on the stud, one on the stud but not listed, and one listed
        // but hosted on another instance at x 50.
        var onStud = Detail("detail", stud, new XYZ(0, 0, 4));
        var notOfFrame = Detail("other", stud, new XYZ(0, 0, 5));
        var elsewhere = Detail("elsewhere", _doc.Add(new FamilyInstance { Location = new LocationPoint(new XYZ(50, 0, 0)) }), new XYZ(50, 0, 1));

        AdditionalDetailsDeleter.DeleteOnVertical(new UIDocument(_doc), stud);

        // Only the detail that is both listed and hosted on the stud is deleted.
        Assert.Null(_doc.GetElement(onStud.Id));
        Assert.NotNull(_doc.GetElement(notOfFrame.Id));
        Assert.NotNull(_doc.GetElement(elsewhere.Id));
    }

    /// <summary>
    /// Serializes one left vertical group at index 0 with one segment per beam UID. Each segment's
    /// UID is "s-" plus the beam UID, so beam "abc" gives segment "s-abc".
    /// </summary>
    private static string StudGroups(params string[] beamUids)
    {
        var group = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        foreach (var uid in beamUids)
        {
            var curve = new ProfileCurve();
            curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = uid });
            group.Segments.Add(new VerticalFrameSegment { UID = "s-" + uid, ProfileCurve = curve });
        }
        return Serializer.SerializeXml(new List<VerticalFrameSegmentGroup> { group });
    }

    [Fact]
    public void AStudIsFoundByItsBeamUidInTheFrameReadBackFromItsHost()
    {
        var core = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        var stud = _doc.Add(new FamilyInstance());
        var copied = _doc.Add(new FamilyInstance());
        // copied is stored as a copied frame element of type KingStud, not as a segment.
        var external = new ExternalAdditionalFrameElements();
        external.CopiedFrameElements.Add(copied, StudType.KingStud);
        var wall = FramedWall(new Dictionary<string, string>
        {
            { core.DicNames.VerticalFrameSegmentGroups, StudGroups("other", stud.UniqueId) },
            { core.DicNames.ExternalAdditionalFrameElements, Serializer.SerializeXml(external) }
        }, core);

        // Only the core layer was stored, so exactly one frame is read back.
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall));

        // The stud is the second beam in the group. The lookup goes by beam UID and returns the
        // segment "s-" plus that UID.
        Assert.Equal("s-" + stud.UniqueId, SegmentsInFameExtensions.FindVerticalSegmentByBeamUid(frame, stud.UniqueId).UID);
        // Stud types come from where the element is stored: a group segment gives VerticalStud and
        // the copied list gives its stored KingStud. An unrelated instance is not in the frame.
        Assert.Equal(StudType.VerticalStud, frame.GetStudTypeOfElement(stud));
        Assert.Equal(StudType.KingStud, frame.GetStudTypeOfElement(copied));
        Assert.False(frame.IsFrameContainingElement(_doc.Add(new FamilyInstance())));
    }

    [Fact]
    public void TheLayerFilterKeepsOnlyTheElementsOfTheViewsLayer()
    {
        // A wall type with two compound layers whose widths and functions match the configured
        // sheeting and core.
        var type = _doc.Add(new WallType());
        using (new ModelChange(_doc))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.None, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)
            }));
        var sheeting = new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.05, LayerFunction = "None", FramingLayerType = FrameLayerType.Sheeting };
        var core = new HostObjectLayerForConfig { Number = 1, LayerIndex = 1, Width = 0.5, LayerFunction = "Structure", FramingLayerType = FrameLayerType.Frame };
        var coreStud = _doc.Add(new FamilyInstance());
        var sheet = _doc.Add(new FamilyInstance());
        var wall = FramedWall(new Dictionary<string, string>
        {
            { core.DicNames.VerticalFrameSegmentGroups, StudGroups(coreStud.UniqueId) },
            { sheeting.DicNames.VerticalFrameSegmentGroups, StudGroups(sheet.UniqueId) }
        }, sheeting, core);
        wall.SetTypeId(type.Id);
        // Layer links for this wall type, with each compound layer marked as sheeting or frame.
        var links = new HostObjectAttrbutesAndLayerInfo(type);
        links.LayerInfo[0].FramingLayerType = FrameLayerType.Sheeting;
        links.LayerInfo[1].FramingLayerType = FrameLayerType.Frame;
        // The application data setting is pointed at a fresh random temp path for this test. It is
        // cleared in finally so the shared app-domain value does not reach other tests.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        try
        {
            // The links file is written at the path GetLinksPath returns while that setting is in
            // force.
            File.WriteAllText(HostObjectAttrbutesAndLayerInfo.GetLinksPath(), Serializer.SerializeXml(new List<HostObjectAttrbutesAndLayerInfo> { links }));
            var view = _doc.Add(new ViewSection());
            // The view is marked as showing the Frame layer.
            using (new ModelChange(view.Document))
                new AssemblyViewInfo { AssemblieViewType = RevitAssemblyViewType.Invalid, LayerType = FrameLayerType.Frame }.PersistOn(view);

            // With reverse set, the filter passes the elements of the other layers instead.
            var filter = new FilterOnlyCurrentLayerElements(WallAndFrames.Get(wall), view);
            var reversed = new FilterOnlyCurrentLayerElements(WallAndFrames.Get(wall), view, reverse: true);

            // coreStud is a segment of the core frame and sheet is a segment of the sheeting
            // frame. Each filter passes exactly one of them.
            Assert.True(filter.Passes(coreStud));
            Assert.False(filter.Passes(sheet));
            Assert.True(reversed.Passes(sheet));
            Assert.False(reversed.Passes(coreStud));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        }
    }
}
