using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The framing settings that the frame was made with (stored on the host under the layer's key).</summary>
        public DefaultFrameInfo DefaultFrameInfo { get; set; }

        public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

        /// <summary>The additional details placed on the frame's elements (stored under the layer's key).</summary>
        public AdditionalDetailsManager AdditionalElementsManager { get; set; }

        /// <summary>The openings that the frame is built around.</summary>
        public List<FrameOpening> FrameOpenings { get; set; } = new List<FrameOpening>();

        public bool HasFrameOpenings() => FrameOpenings != null && FrameOpenings.Count > 0;

        /// <summary>The frame's groups of studs between its top and bottom profiles.</summary>
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        /// <summary>The joins where other hosts butt into the frame.</summary>
        public TJoinsManager TJoinsManger { get; set; } = new TJoinsManager();

        /// <summary>The segments of the frame's top and bottom profiles, left and right of the frame's peak.</summary>
        public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; } = new RightProfileSegmentGroup<TopProfileSegment>();

        public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();

        public TopProfileSegment FindTopProfileSegment(string uid) => FindSegment(uid, TopLeftProfileSegmentGroup, TopRightProfileSegmentGroup);

        public BottomProfileSegment FindBottomProfileSegment(string uid) => FindSegment(uid, BottomLeftProfileSegmentGroup, BottomRightProfileSegmentGroup);

        /// <summary>The segment of the top profile whose plates include the beam.</summary>
        public ProfileSegment FindTopProfileSegmentByBeamUid(string beamUid) =>
            Segments(TopLeftProfileSegmentGroup, TopRightProfileSegmentGroup).FirstOrDefault(x => x.ProfileCurve?.IsBeamPresent(beamUid) == true);

        public ProfileSegment FindBottomProfileSegmentByBeamUid(string beamUid) =>
            Segments(BottomLeftProfileSegmentGroup, BottomRightProfileSegmentGroup).FirstOrDefault(x => x.ProfileCurve?.IsBeamPresent(beamUid) == true);

        public StudManager MiddleStudManager { get; set; }

        /// <summary>The pad plates under the bottom plates and the cover plates over the top plates, by segment.</summary>
        public ProfileSegmentGroup<BottomProfileSegment> BottomPad { get; set; } = new ProfileSegmentGroup<BottomProfileSegment>();

        public ProfileSegmentGroup<TopProfileSegment> TopCover { get; set; } = new ProfileSegmentGroup<TopProfileSegment>();

        public List<ProfileNode> TopProfileNodes { get; set; } = new List<ProfileNode>();

        public List<ProfileNode> BottomProfileNodes { get; set; } = new List<ProfileNode>();

        public NoggingManagers NoggingManagers { get; set; } = new NoggingManagers();

        public NoggingManagers VerticalNoggingManagers { get; set; } = new NoggingManagers();

        public NoggingManagers CutOpeningNoggingManagers { get; set; } = new NoggingManagers();

        public NoggingsManager VerticalFreeNoggingManager { get; set; } = new NoggingsManager();

        public string FrameDetailsId { get; set; }

        /// <summary>The holes, and the details on horizontals and on studs or joists, placed on the frame's elements.</summary>
        public AdditionalDetailsManager VerticalHoleManager { get; set; }

        public AdditionalDetailsManager DetailsOnHorizontalManager { get; set; }

        public AdditionalDetailsManager DetailsOnStudsJoistsManager { get; set; }

        public BracingManager BracingManager { get; set; }

        public BracingGroupManager BracingGroupManager { get; set; } = new BracingGroupManager();

        public List<BottomProfileSegment> GetBottomPadSegments() => BottomPad?.Segments;

        public List<TopProfileSegment> GetTopCoverPlateSegments() => TopCover?.Segments;

        public ProfileSegment FindTopPadSegmentByBeamUid(string beamUid) =>
            TopCover?.Segments?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true);

        public ProfileSegment FindBottomPadSegmentByBeamUid(string beamUid) =>
            BottomPad?.Segments?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true);

        /// <summary>
        /// Stores the frame on its host under the layer's keys (the layer is added to the host's framed layers).
        /// </summary>
        public void PersistOn(FramingHost frameHost, HostObjectLayerForConfig layer)
        {
            new FramesToLayersAndPanelsPersistance().PersistOn(this, frameHost?.DirectFrameHost, layer);
        }

        /// <summary>The nogging row (manager) that holds the beam; null when the frame has none.</summary>
        public NoggingsManager GetNoggingManagerByBeam(Element beam)
        {
            FindNoggingsByBeamUid(beam?.UniqueId, out var noggingsManager);
            return noggingsManager;
        }

        /// <summary>The nogging whose beams include the beam, with its manager; null when the frame has none.</summary>
        public HorizontalFrameSegment FindNoggingsByBeamUid(string beamUid, out NoggingsManager noggingsManager)
        {
            noggingsManager = AllNoggingsManagers().FirstOrDefault(x => x.FindNoggingByBeamUid(beamUid) != null);
            return noggingsManager?.FindNoggingByBeamUid(beamUid);
        }

        private IEnumerable<NoggingsManager> AllNoggingsManagers() =>
            new[] { NoggingManagers, VerticalNoggingManagers, CutOpeningNoggingManagers }
                .Where(x => x?.Managers != null).SelectMany(x => x.Managers)
                .Concat(new[] { VerticalFreeNoggingManager }).Where(x => x != null);

        /// <summary>
        /// The frame's studs (its end segments and the studs of its groups) sorted from its start, left to right;
        /// with the segments of its top and bottom profiles when <paramref name="includeTopBottomPlates"/>.
        /// Kings, additional studs and additional horizontals are held by managers this frame does not store, so
        /// those switches add nothing.
        /// </summary>
        public List<VerticalFrameSegment> GetVerticalSegmentsSortedFromStart(Document doc, bool logException = false,
            bool includeTopBottomPlates = false, bool includeSegmentsWithNoBeams = true, bool includeKings = true,
            bool includeAdditionalHorizontals = false, bool includeAdditionalStuds = false)
        {
            var leftToRight = CommonWallFrameInfo?.FrameV?.LeftToRight ?? XYZ.BasisX;
            var studs = (SideSegments ?? new List<EndFrameSegment>()).Cast<VerticalFrameSegment>()
                .Concat((VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x?.Segments != null).SelectMany(x => x.Segments))
                .Where(x => x != null && (includeSegmentsWithNoBeams || x.ProfileCurve?.HasFramingBeams() == true))
                .OrderBy(x => x.ProfileCurve?.GetCurve() == null ? 0 : x.ProfileCurve.GetStartPoint().DotProduct(leftToRight))
                .ToList();
            if (includeTopBottomPlates)
            {
                studs.AddRange(ProfileSegments().Where(x => includeSegmentsWithNoBeams || x.ProfileCurve?.HasFramingBeams() == true)
                    .Select(x => new VerticalFrameSegment(x, x.UID)));
            }

            return studs;
        }

        /// <summary>
        /// The part of the frame that holds the beam: its stud, end or profile segment, pad or cover plate, nogging,
        /// or the entry of an element copied or added into the frame; null when the frame has none. <paramref name="studType"/> tells which.
        /// </summary>
        public object FindAnySegmentByBeamUid(string beamUid, out StudType studType)
        {
            studType = StudType.INVALID;
            var side = SideSegments?.FirstOrDefault(x => x != null && x.IsBeamPresent(beamUid));
            if (side != null)
            {
                studType = side.JoinType.IsLJoin() ? StudType.WallEndLEnd : StudType.WallEndFEnd;
                return side;
            }

            var stud = Services.Search.SegmentsInFameExtensions.FindVerticalSegmentByBeamUid(this, beamUid);
            if (stud != null)
            {
                studType = StudType.VerticalStud;
                return stud;
            }

            var top = FindTopProfileSegmentByBeamUid(beamUid);
            if (top != null)
            {
                studType = StudType.TopStud;
                return top;
            }

            var bottom = FindBottomProfileSegmentByBeamUid(beamUid);
            if (bottom != null)
            {
                studType = StudType.BottomStud;
                return bottom;
            }

            var plate = (ProfileSegment)BottomPad?.Segments?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true)
                        ?? TopCover?.Segments?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true);
            if (plate != null)
            {
                studType = plate is BottomProfileSegment ? StudType.BottomPad : StudType.TopCover;
                return plate;
            }

            var nogging = FindNoggingsByBeamUid(beamUid, out var noggingsManager);
            if (nogging != null)
            {
                studType = noggingsManager == VerticalFreeNoggingManager ? StudType.VerticalFreeNoggingStud
                    : VerticalNoggingManagers?.Managers?.Contains(noggingsManager) == true ? StudType.VerticalNoggingStud
                    : StudType.NoggingStud;
                return nogging;
            }

            var external = ExternalAdditionalFrameElements?.CopiedFrameElements?.Elements.FirstOrDefault(x => x.UniqueId == beamUid)
                           ?? ExternalAdditionalFrameElements?.AddedExternalFrameElements?.Elements.FirstOrDefault(x => x.UniqueId == beamUid);
            if (external != null)
            {
                studType = external.StudType;
            }

            return external;
        }

        /// <summary>The nogging segment with the UID; null when the frame has none.</summary>
        public ProfileSegment FindHorizontalNoggingSegment(string segmentUid) =>
            AllNoggingsManagers().Where(x => x.Noggings != null).SelectMany(x => x.Noggings).FirstOrDefault(x => x?.UID == segmentUid);

        /// <summary>The additional horizontal whose segment has the UID: the frame stores none, so there is none.</summary>
        public AdditionalHorizontalElement FindAdditionalHorizontalBySegmentUid(string segmentUid) => null;

        /// <summary>The framing settings of the frame; empty settings, kept on the frame, where it has none stored.</summary>
        public DefaultFrameInfo GetDefaultFrameInfo() => DefaultFrameInfo ??= new DefaultFrameInfo();

        /// <summary>How far the frame stands off its host's end on the side (the left or the right offset of its settings).</summary>
        public double GetSideOffset(FrameSide side)
        {
            var common = DefaultFrameInfo?.DefaultWallCommonInfo;
            return common == null ? 0 : side == FrameSide.Left || side == FrameSide.SideLeft ? common.LeftOffset : common.RightOffset;
        }

        public EndFrameSegment GetLeftEndFrameSegment() => GetSideSegment(FrameSide.Left);

        public EndFrameSegment GetRightEndFrameSegment() => GetSideSegment(FrameSide.Right);

        /// <summary>Tells whether a beam (by unique id) is an element of this frame of the stud type.</summary>
        public WeakFunc<string, bool> GetBeamExistInFramePredicate(StudType studType) =>
            new WeakFunc<string, bool>(uid => FindAnySegmentByBeamUid(uid, out var type) != null && type == studType, true);

        /// <summary>Gives the settings the frame's studs were laid out with (kept on the frame) to the vertical studs of <paramref name="defaultFrameInfo"/>.</summary>
        public void CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(DefaultFrameInfo defaultFrameInfo)
        {
            var studs = defaultFrameInfo?.DefaultVerticalStudsInfo;
            if (studs == null || CommonWallFrameInfo == null)
                return;
            studs.StudSpacingType = CommonWallFrameInfo.StudSpacingType;
            studs.FirstStudSpacingType = CommonWallFrameInfo.FirstStudSpacingType;
            studs.Spacing = CommonWallFrameInfo.Spacing;
            studs.DGL1 = CommonWallFrameInfo.DGL1;
            studs.DGR1 = CommonWallFrameInfo.DGR1;
            studs.SameStartEndOffset = CommonWallFrameInfo.SameStartEndOffset;
        }

        public void InitAdditionalManagerIfEmpty() => AdditionalElementsManager ??= new AdditionalDetailsManager();

        /// <summary>The frame gets a bracing manager with the bracing settings of <paramref name="defaultFrameInfo"/> where it has none (or always, with <paramref name="replaceExisting"/>).</summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo, bool replaceExisting = false)
        {
            if (BracingManager != null && !replaceExisting)
                return;
            BracingManager = new BracingManager
            {
                BracingSettings = defaultFrameInfo.DefaultBracingInfo,
                CornerBracingSettings = defaultFrameInfo.DefaultCornerBracingInfo
            };
        }

        /// <summary>The frame's brace groups get the brace group settings of <paramref name="defaultFrameInfo"/> where they have none (or always, with <paramref name="replaceExisting"/>).</summary>
        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultFrameInfo, bool replaceExisting = false)
        {
            BracingGroupManager ??= new BracingGroupManager();
            if (BracingGroupManager.Settings == null || replaceExisting)
                BracingGroupManager.Settings = defaultFrameInfo.DefaultBracingGroupSettings;
        }

        /// <summary>The T join whose middle stud line holds the stud; null when none does.</summary>
        public TJoinInfo FindTJoinByStud(string studUid) =>
            TJoinsManger?.TJoins?.FirstOrDefault(x => x?.CenterSegment?.IsBeamPresent(studUid) == true);

        /// <summary>The frame's bracing takes the bracing settings of <paramref name="defaultFrameInfo"/>.</summary>
        public void SetDefaultSettingsToBraceInstances(DefaultFrameInfo defaultFrameInfo) => InitBracingManagerIfEmpty(defaultFrameInfo, true);

        /// <summary>The frame's brace groups, those placed too, take the brace group settings of <paramref name="defaultFrameInfo"/>.</summary>
        public void SetDefaultSettingsToBraceGroupInstances(DefaultFrameInfo defaultFrameInfo)
        {
            InitBracingGroupManagerIfEmpty(defaultFrameInfo, true);
            BracingGroupManager.Groups?.ForEach(x => x.Settings = defaultFrameInfo.DefaultBracingGroupSettings);
        }

        internal IEnumerable<ProfileSegment> ProfileSegments() =>
            Segments(TopLeftProfileSegmentGroup, TopRightProfileSegmentGroup).Cast<ProfileSegment>()
                .Concat(Segments(BottomLeftProfileSegmentGroup, BottomRightProfileSegmentGroup));

        private static T FindSegment<T>(string uid, params ProfileSegmentGroup<T>[] groups) where T : ProfileSegment =>
            Segments(groups).FirstOrDefault(x => x.UID == uid);

        private static IEnumerable<T> Segments<T>(params ProfileSegmentGroup<T>[] groups) where T : ProfileSegment =>
            groups.Where(x => x?.Segments != null).SelectMany(x => x.Segments).Where(x => x != null);
    }
}
