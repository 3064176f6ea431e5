using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using System;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame made for one layer of a host: the layer, and the parts of the frame (segments, managers of the
    /// studs, noggings, openings, ...), which are stored on the host under the layer's keys.
    /// </summary>
    public class TotalFrame
    {
        [XmlIgnore]
        public FramingHost FramingHost { get; set; }

        public TotalFrameLayerInfo LayerInfo { get; set; }

        public FrameSplits SplitsOfFrame { get; set; } = new FrameSplits();

        public ExternalAdditionalFrameElements ExternalAdditionalFrameElements { get; set; } = new ExternalAdditionalFrameElements();

        /// <summary>
        /// The element is a frame element of this frame: of its host, and of its layer.
        /// </summary>
        public bool IsFrameOf(Element element)
        {
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element);
            return frame != null && frame.FramingHost.UniqueId == FramingHost?.UniqueId && frame.LayerInfo?.Number == LayerInfo?.Number;
        }

        /// <summary>
        /// The frame elements of this frame in the document.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            return AllProjectFrames.GetAllFrameElements(doc).OfType<FamilyInstance>().Where(IsFrameOf).ToList();
        }

        /// <summary>
        /// The end segment that holds the stud, and its index among the frame's end segments; null and -1 when no
        /// end segment holds it.
        /// </summary>
        public EndFrameSegment FindEndSegmentByStud(string studUid, out int endSegmentIndex)
        {
            endSegmentIndex = SideSegments?.FindIndex(x => x != null && x.IsBeamPresent(studUid)) ?? -1;
            return endSegmentIndex < 0 ? null : SideSegments[endSegmentIndex];
        }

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
        /// Kings are held by managers this frame does not store, so that switch adds nothing; the additional studs and
        /// horizontals come last where asked for.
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

            if (includeAdditionalStuds)
                studs.AddRange((AdditionalVerticalElements ?? new List<AdditionalVerticalElement>()).Select(x => x?.CreatedSegment).Where(x => x != null));
            if (includeAdditionalHorizontals)
                studs.AddRange((AdditionalHorizontalElements ?? new List<AdditionalHorizontalElement>()).Select(x => x?.CreatedSegment).Where(x => x != null)
                    .Select(x => new VerticalFrameSegment(x, x.UID)));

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

            var additional = FindAdditionalHorizontalByBeamUid(beamUid)?.CreatedSegment;
            if (additional != null)
            {
                studType = StudType.HorAdditionalElementStud;
                return additional;
            }

            var additionalStud = FindAdditionalVerticalByBeamUid(beamUid)?.CreatedSegment;
            if (additionalStud != null)
            {
                studType = StudType.VerticalStud;
                return additionalStud;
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

        /// <summary>The additional horizontal whose segment has the UID; null when the frame has none.</summary>
        public AdditionalHorizontalElement FindAdditionalHorizontalBySegmentUid(string segmentUid) =>
            AdditionalHorizontalElements?.FirstOrDefault(x => x?.CreatedSegment?.UID == segmentUid);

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

        /// <summary>The frame gets a bracing manager with the bracing settings of <paramref name="defaultFrameInfo"/> where it has none (or always, with <paramref name="replaceExisting"/>); its placed braces stay.</summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo, bool replaceExisting = false)
        {
            if (BracingManager != null && !replaceExisting)
                return;
            BracingManager = new BracingManager
            {
                BracingSettings = defaultFrameInfo.DefaultBracingInfo,
                CornerBracingSettings = defaultFrameInfo.DefaultCornerBracingInfo,
                Braces = BracingManager?.Braces ?? new List<FrameBrace>()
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

        /// <summary>The frame's two end segments, left (0) and right (1).</summary>
        public List<EndFrameSegment> SideSegments { get; set; } = new List<EndFrameSegment>();

        /// <summary>
        /// The settings of the row of plates of the stud type (top and bottom plates, top cover, bottom pad) that
        /// the frame's configuration gives; default settings where it gives none.
        /// </summary>
        public PlateSettings GetTopPlateRotateBySlope(StudType studType)
        {
            var row = studType switch
            {
                StudType.BottomStud => DefaultFrameInfo?.BottomPlateSettings,
                StudType.TopCover => DefaultFrameInfo?.TopCoverSettings,
                StudType.BottomPad => DefaultFrameInfo?.BottomPadSettings,
                _ => DefaultFrameInfo?.TopPlateSettings,
            };
            return row ?? new PlateSettings();
        }

        /// <summary>
        /// Deletes the frame's elements from the document; the frame's parts stay stored on the host until the
        /// layer's new frame takes their place.
        /// </summary>
        public void DeleteFrameFrom(FramingHost frameHost)
        {
            FramingHost ??= frameHost;
            frameHost.Document.Delete(GetAllFrameBeams(frameHost.Document).Select(x => x.Id).ToList());
        }

        /// <summary>The end segment on the left (Left or SideLeft) or the right side.</summary>
        public EndFrameSegment GetSideSegment(FrameSide side)
        {
            var left = side == FrameSide.Left || side == FrameSide.SideLeft;
            return SideSegments?.FirstOrDefault(x => (x.Side == FrameSide.Left || x.Side == FrameSide.SideLeft) == left);
        }

        /// <summary>
        /// How far the frame's studs stay below its top profile: its offset from the host's top and, unless
        /// <paramref name="withoutPlates"/>, its top plates and cover.
        /// </summary>
        public double GetTopOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.TopOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetTop_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.TopCoverSettings);
        }

        /// <summary>
        /// How far the frame's studs stay above its bottom profile: its offset from the host's bottom and, unless
        /// <paramref name="withoutPlates"/>, its bottom plates and pad.
        /// </summary>
        public double GetBottomOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.BottomOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetBottom_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.BottomPadSettings);
        }

        /// <summary>
        /// Copes the frame's studs (its end studs and those of its groups, which stand between its top and bottom
        /// plates) with the top and bottom plates that run over them: each such plate cuts the stud, where it can.
        /// </summary>
        public void CopeBeamsBetweenTopAndBottom(Document doc)
        {
            var studs = GetVerticalSegmentsSortedFromStart(doc).Where(x => x.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                .SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams).Select(x => x.GetBeam(doc)).OfType<FamilyInstance>().ToList();
            var plates = GetTopProfileBeamsInRows(doc).Concat(GetBottomProfileBeamsInRows(doc))
                .SelectMany(x => x.Item2).SelectMany(x => x).ToList();
            MultiHostCutBeamsService.Cut(plates.Select(plate => Tuple.Create(plate, studs.Where(stud => IsOver(plate, stud)).Cast<Element>().ToList())).ToList(),
                isFindOpenings: false);
        }

        /// <summary>The stud's line starts within the plate's length along the plate.</summary>
        private static bool IsOver(FamilyInstance plate, FamilyInstance stud)
        {
            if (!(plate.Location is LocationCurve { Curve: Line line }) || !(stud.Location is LocationCurve { Curve: Curve studCurve }))
            {
                return false;
            }

            var along = (studCurve.GetEndPoint(0) - line.GetEndPoint(0)).DotProduct(line.Direction);
            return along >= 0 && along <= line.Length;
        }

        /// <summary>
        /// The top plates by row (the plate number: the beam's index in its segment), per segment.
        /// </summary>
        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc) =>
            BeamsInRows(doc, TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetBottomProfileBeamsInRows(Document doc) =>
            BeamsInRows(doc, BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetTopCoverBeamsInRows(Document doc) =>
            BeamsInRows(doc, TopCover?.Segments);

        public List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> GetBottomPadBeamsInRows(Document doc) =>
            BeamsInRows(doc, BottomPad?.Segments);

        private static List<Tuple<int, IEnumerable<IEnumerable<FamilyInstance>>>> BeamsInRows<T>(Document doc, params IEnumerable<T>[] groups)
            where T : ProfileSegment
        {
            var beams = groups.Where(x => x != null).SelectMany(x => x)
                .Select(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams).Where(x => x != null).ToList();
            var rowCount = beams.Select(x => x.Count).DefaultIfEmpty(0).Max();
            return Enumerable.Range(0, rowCount).Select(row => Tuple.Create(row, beams.Where(x => x.Count > row)
                    .Select(x => x[row]?.GetBeam(doc) as FamilyInstance).Where(x => x != null)
                    .Select(x => (IEnumerable<FamilyInstance>)new[] { x }).ToList().AsEnumerable()))
                .ToList();
        }

        /// <summary>
        /// The frame's own framing information (stored with the frame under the layer's CommonWallFrameInfo key).
        /// </summary>
        public CommonWallFrameInfo CommonWallFrameInfo { get; set; }

        /// <summary>The frame's opening made for the opening element with the UID; null when it has none.</summary>
        public FrameOpening SearchOpening(string openingUid, FramingHost frameHost) => FrameOpeningUtils.FindOpening(this, openingUid);

        /// <summary>
        /// The frame takes the settings as its configuration: the layout of its studs (<paramref name="applyStudsLayout"/>)
        /// and its tool settings and filter (<paramref name="applyToolsSettings"/>), as the frame generator gives them.
        /// The frame keeps no settings of its own beside the configuration's, so <paramref name="applyRealDefaults"/>
        /// takes the same ones.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaultSettings, bool applyRealDefaults, bool applyStudsLayout, bool applyToolsSettings)
        {
            DefaultFrameInfo = defaultSettings;
            if (CommonWallFrameInfo == null)
                return;

            CommonWallFrameInfo.InitialConfigurationName = (defaultSettings as FrameConfigurationInfo)?.ConfigurationName
                                                          ?? CommonWallFrameInfo.InitialConfigurationName;
            if (applyToolsSettings)
            {
                CommonWallFrameInfo.ToolsSettings = defaultSettings.DefaultWallFrame.ToolsSettings;
                CommonWallFrameInfo.Filter = defaultSettings.DefaultWallFrame.Filter;
            }

            if (applyStudsLayout)
            {
                var studs = defaultSettings.DefaultVerticalStudsInfo;
                CommonWallFrameInfo.StudSpacingType = studs.StudSpacingType;
                CommonWallFrameInfo.FirstStudSpacingType = studs.FirstStudSpacingType;
                CommonWallFrameInfo.Spacing = studs.Spacing;
                CommonWallFrameInfo.DGL1 = studs.DGL1;
                CommonWallFrameInfo.DGR1 = studs.DGR1;
                CommonWallFrameInfo.SameStartEndOffset = studs.SameStartEndOffset;
            }
        }

        /// <summary>The data of the frame's configuration (its name) for openings of the type.</summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingType)
        {
            return new FrameConfigurationData { ConfigurationName = CommonWallFrameInfo?.InitialConfigurationName ?? "", OpeningType = openingType };
        }

        /// <summary>
        /// The horizontal elements added to the frame: rows of bridging, noggings or blocking between two of its studs,
        /// and beams from outside it joined as its additional horizontals (stored under the layer's key).
        /// </summary>
        public List<AdditionalHorizontalElement> AdditionalHorizontalElements { get; set; } = new List<AdditionalHorizontalElement>();

        /// <summary>The elements added to the frame on lines of their own: additional, support and ridge studs, members along lines.</summary>
        public List<AdditionalVerticalElement> AdditionalVerticalElements { get; set; } = new List<AdditionalVerticalElement>();

        /// <summary>The additional horizontal whose beams include the beam; null when the frame has none.</summary>
        public AdditionalHorizontalElement FindAdditionalHorizontalByBeamUid(string beamUid) =>
            AdditionalHorizontalElements?.FirstOrDefault(x => x?.CreatedSegment?.ProfileCurve?.IsBeamPresent(beamUid) == true);

        /// <summary>The additional element on a line of its own whose beams include the beam; null when the frame has none.</summary>
        public AdditionalVerticalElement FindAdditionalVerticalByBeamUid(string beamUid) =>
            AdditionalVerticalElements?.FirstOrDefault(x => x?.CreatedSegment?.ProfileCurve?.IsBeamPresent(beamUid) == true);

        /// <summary>The width of the frame's layer (none where the frame has no layer).</summary>
        public double GetCurrentLayerWidth() => LayerInfo?.GetCurrentLayerWidth() ?? 0;

        /// <summary>
        /// The frame's openings, those framed as one each on its own.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings()
        {
            return (FrameOpenings ?? new List<FrameOpening>()).SelectMany(x => x.GetSingleFrameOpenings(true)).ToList();
        }

        /// <summary>The frame's opening of that UID; null where the frame holds none.</summary>
        public FrameOpening FindOpening(string openingUid) => FrameOpeningUtils.FindOpening(this, openingUid);
    }
}
