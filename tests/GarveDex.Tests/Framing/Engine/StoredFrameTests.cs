/*
 * Checks that a TotalFrame persisted on a wall's layer comes back with its parts, and that its
 * search methods find them. PersistedAndReadBack writes the frame through FramingHost inside a
 * ModelChange. It then reads every frame on the wall and takes the one whose main layer index
 * matches, so each test works on the read-back copy rather than on the object it built. Segments
 * refer to beams only by UID, through the profile curve's framing beams.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Utilities.SerializationUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class StoredFrameTests
{
    /// <summary>
    /// A fresh in-memory document for each test instance.
    /// </summary>
    private readonly Document _doc = new Document();

    private Wall NewWall() => _doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });

    private static HostObjectLayerForConfig Core() => new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };

    /// <summary>
    /// A profile curve holding one framing beam per UID given; with no UIDs it holds no beams.
    /// </summary>
    private static ProfileCurve Beams(params string[] uids)
    {
        var curve = new ProfileCurve();
        foreach (var uid in uids) curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = uid });
        return curve;
    }

    /// <summary>
    /// A vertical segment with its own UID and one beam UID, for example Stud("top", "top-beam").
    /// </summary>
    private static VerticalFrameSegment Stud(string uid, string beamUid) => new VerticalFrameSegment { UID = uid, ProfileCurve = Beams(beamUid) };

    private TotalFrame PersistedAndReadBack(Wall wall, TotalFrame frame, HostObjectLayerForConfig layer)
    {
        using (new ModelChange(_doc))
            frame.PersistOn(new FramingHost(wall), layer);
        // Single throws if the layer index matches no frame or several, so a missing or doubled
        // write fails here.
        return TotalFrameUtils.GetTotalFramesFromElement(wall).Single(x => x.LayerInfo.MainLayer.LayerIndex == layer.LayerIndex);
    }

    [Fact]
    public void AFramePersistedOnItsHostIsReadBackWithItsPadsCoversAndNoggings()
    {
        // Pads, covers, a bottom plate and two nogging rows, the first empty, so the search must
        // look past it.
        var frame = new TotalFrame
        {
            BottomPad = { Segments = [new BottomProfileSegment { UID = "pad", ProfileCurve = Beams("pad-plate") }] },
            TopCover = { Segments = [new TopProfileSegment { UID = "cover", ProfileCurve = Beams("cover-plate") }] },
            BottomLeftProfileSegmentGroup = { Segments = [new BottomProfileSegment { UID = "bottom", ProfileCurve = Beams() }] },
            NoggingManagers = { Managers = [new NoggingsManager(), new NoggingsManager { Noggings = [new HorizontalFrameSegment { UID = "row", ProfileCurve = Beams("nogging") }] }] }
        };

        var read = PersistedAndReadBack(NewWall(), frame, Core());

        // SearchTopBottomSegment finds pads, covers and plates by segment UID, but not a nogging
        // row.
        Assert.Equal("pad", read.SearchTopBottomSegment("pad").UID);
        Assert.Equal("cover", read.SearchTopBottomSegment("cover").UID);
        Assert.IsType<BottomProfileSegment>(read.SearchTopBottomSegment("bottom"));
        Assert.Null(read.SearchTopBottomSegment("row"));
        // FindNoggingsByBeamUid returns the segment and, through out, its row: the second manager,
        // not the empty first one.
        Assert.Equal("row", read.FindNoggingsByBeamUid("nogging", out var manager).UID);
        Assert.Same(read.NoggingManagers.Managers[1], manager);
        Assert.Null(read.FindNoggingsByBeamUid("pad-plate", out _));
        Assert.Equal("row", read.FindHorizontalNoggingSegment("row").UID);
        // FindAnySegmentByBeamUid reports through out the kind of segment that holds the beam.
        read.FindAnySegmentByBeamUid("cover-plate", out var coverType);
        read.FindAnySegmentByBeamUid("nogging", out var noggingType);
        Assert.Equal(StudType.TopCover, coverType);
        Assert.Equal(StudType.NoggingStud, noggingType);
    }

    [Fact]
    public void PersistingASecondLayersFrameKeepsTheFirstAndUpdatesItsOwnParts()
    {
        var wall = NewWall();
        var sheeting = new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.05, FramingLayerType = FrameLayerType.Sheeting };
        // The frames are written core, then sheeting, then core again; the third write must
        // replace the core's parts without touching the sheeting frame.
        PersistedAndReadBack(wall, new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "core-cover" }] } }, Core());
        PersistedAndReadBack(wall, new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "sheet-cover" }] } }, sheeting);
        var core = PersistedAndReadBack(wall, new TotalFrame { TopCover = { Segments = [new TopProfileSegment { UID = "new-cover" }] } }, Core());

        var frames = TotalFrameUtils.GetTotalFramesFromElement(wall);
        // Two frames, one per layer, and the core holds only the newest cover.
        Assert.Equal(2, frames.Count);
        Assert.Equal("new-cover", Assert.Single(core.GetTopCoverPlateSegments()).UID);
        Assert.Equal("sheet-cover", Assert.Single(frames.Single(x => x.LayerInfo.Number != core.LayerInfo.Number).GetTopCoverPlateSegments()).UID);
    }

    /// <summary>
    /// Inner filter for the brace filter: it allows any family instance and no references.
    /// </summary>
    private class AnyStud : ISelectionFilter
    {
        public bool AllowElement(Element elem) => elem is FamilyInstance;
        public bool AllowReference(Reference reference, XYZ position) => false;
    }

    [Fact]
    public void TheBraceGroupFilterAllowsOnlyTheBracesOfTheStudsFrame()
    {
        var wall = NewWall();
        var brace = _doc.Add(new FamilyInstance());
        var stud = _doc.Add(new FamilyInstance());
        // Both instances link to the same wall, so only membership in the brace group separates
        // them.
        using (new ModelChange(_doc))
        {
            StudInfo.PersistOn(brace, wall.UniqueId, string.Empty);
            StudInfo.PersistOn(stud, wall.UniqueId, string.Empty);
        }
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo(),
            BracingGroupManager = { Groups = [new BraceGroup { Items = [Stud("brace", brace.UniqueId)] }] }
        };
        PersistedAndReadBack(wall, frame, Core());
        // The brace filter wraps AnyStud. It is expected to pass the brace, which is an item of
        // the frame's brace group, and to reject the stud and the wall.
        var filter = new BraceGroupElementSelectionFilter(new AnyStud());

        Assert.True(filter.AllowElement(brace));
        Assert.False(filter.AllowElement(stud));
        Assert.False(filter.AllowElement(wall));
    }

    [Fact]
    public void AnOpeningsCripplesAreFoundByTheirBeamAboveOrBelowIt()
    {
        // One opening holding a top cripple, a sill top ridge cripple and a joined opening's
        // bottom cripple.
        var frame = new TotalFrame
        {
            FrameOpenings =
            [
                new FrameOpening
                {
                    TopCrippleStudsManager = new CrippleStudManager { Studs = [Stud("top", "top-beam")] },
                    SillFrame = new HeaderFrame { TopCripleRidges = new TopRidgeCrippleManager { CrippleRidges = [Stud("ridge", "ridge-beam")] } },
                    JoinedOpening = new JoinedFrameOpening { BottomCrippleManagers = [new CrippleStudManager { Studs = [Stud("joined", "joined-beam")] }] }
                }
            ]
        };

        var read = PersistedAndReadBack(NewWall(), frame, Core());

        // Top cripples are searched apart from bottom ones. The sill's ridge cripple and the
        // joined opening's cripple are both found as bottom cripples.
        Assert.Equal("top", read.SearchTopCrippleStuds("top-beam").UID);
        Assert.Null(read.SearchBottomCrippleStuds("top-beam"));
        Assert.Equal("ridge", read.SearchBottomCrippleStuds("ridge-beam").UID);
        Assert.Equal("joined", read.SearchBottomCrippleStuds("joined-beam").UID);
        // GetAllCrippleManagers yields two managers for this opening.
        Assert.Equal(2, read.GetAllCrippleManagers().Count());
    }

    [Fact]
    public void AFramedWallsFrameIsReadBackWithItsHostsVectors()
    {
        // FrameLayersTests is disposable, and FrameWall(null) returns the frame of a wall framed
        // through it.
        using var layers = new FrameLayersTests();
        var read = layers.FrameWall(null);

        // Vectors computed fresh from the host must match, within tolerance, the ones stored in
        // the frame's common info.
        var host = new FramingHost(read.FramingHost.DirectFrameHost);
        Assert.True(host.Fv.LeftToRight.IsAlmostEqualTo(read.CommonWallFrameInfo.FrameV.LeftToRight));
        Assert.True(host.Fv.BottomToTop.IsAlmostEqualTo(read.CommonWallFrameInfo.FrameV.BottomToTop));
        Assert.True(host.Fv.Normal.IsAlmostEqualTo(read.CommonWallFrameInfo.FrameV.Normal));
    }
}
