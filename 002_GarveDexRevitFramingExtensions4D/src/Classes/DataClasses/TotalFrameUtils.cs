/*
 * Reads the frame data kept in a Revit extensible storage map on a host element and turns it into
 * one TotalFrame per framed layer. GetFramesMap fetches the string map from the host's entity.
 * GetLayerFramesInfo deserializes the list of layers stored under LayerFramesKey.
 * GetTotalFramesFromElement then deserializes each layer's parts from the XML stored under the
 * keys that the layer names. Every read deserializes afresh, so the frames returned share no
 * objects with earlier reads. Helpers built on this pick the main frame and measure a frame's
 * width, and DeleteEntity drops the whole stored map.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Reads the frames that are stored on a host (one a framed layer) and removes them.
    /// </summary>
    public static partial class TotalFrameUtils
    {
        /// <summary>
        /// Map key under which the XML list of framed layers is stored; each layer's own parts sit
        /// under the keys listed in its DicNames.
        /// </summary>
        public const string LayerFramesKey = "WallLayerFrames";

        /// <summary>
        /// The framed layers listed in a host's map of frames; none where the map has no list.
        /// </summary>
        public static LayerFrames GetLayerFramesInfo(IDictionary<string, string> map)
        {
            // A null map, an absent key and an empty XML string all skip deserializing.
            if (map != null && map.TryGetValue(LayerFramesKey, out var xml) && !string.IsNullOrEmpty(xml))
            {
                if (Serializer.DeserializeXml(xml, typeof(LayerFrames)) is LayerFrames layerFrames)
                    return layerFrames;
            }

            // Also reached when the XML does not deserialize to a LayerFrames, so this method
            // never returns null.
            return new LayerFrames();
        }

        /// <summary>The stud of the manager whose beams include the beam; null when it has none.</summary>
        public static VerticalFrameSegment SearchStudManagerByBeamUid(StudManager studManager, string beamUid)
        {
            // A null manager, a null stud list and null entries are skipped. When several studs
            // hold the uid, the first one in list order is returned.
            return studManager?.Studs?.FirstOrDefault(x => x != null && x.IsBeamPresent(beamUid));
        }

        public static IDictionary<string, string> GetFramesMap(Element host)
        {
            var schema = WallFrameDataPerisistance.GetSchema();
            // No schema or no host gives a null entity, which the next check turns into an empty
            // map.
            var entity = schema != null ? host?.GetEntity(schema) : null;
            // Revit gives an invalid entity when the element holds no data of this schema, so that
            // case also yields an empty map rather than null. GetPart calls TryGetValue on the map
            // without a null check.
            if (entity == null || !entity.IsValid())
                return new Dictionary<string, string>();
            // The field named by WallFrameDataPerisistance.FieldName is read as a string-to-string
            // map holding the XML of every layer.
            return entity.Get<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName));
        }

        /// <summary>
        /// The frames stored on the host, one a framed layer, each joined to the host, with the parts stored under
        /// the layer's keys.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(FramingHost frameHost)
        {
            // A null frameHost reaches GetFramesMap as a null element and yields an empty map.
            var map = GetFramesMap(frameHost?.DirectFrameHost);
            // Frames follow the order of the stored layers. Absent parts fall back to empty
            // objects, except DefaultFrameInfo, CommonWallFrameInfo, AdditionalDetailsManager,
            // AdditionalElementsManager, MiddleStudManager, FrameDetailsId, VerticalHoleManager,
            // DetailsOnHorizontalManager, DetailsOnStudsJoistsManager and BracingManager; these
            // stay null when absent, so their users must check for null. DefaultFrameInfo's key is
            // read first as a FrameConfigurationInfo and then as a DefaultFrameInfo.
            return GetLayerFramesInfo(map).Layers.Select(layer => new TotalFrame
            {
                FramingHost = frameHost,
                LayerInfo = new TotalFrameLayerInfo(layer),
                DefaultFrameInfo = GetPart<FrameConfigurationInfo>(map, layer.DicNames.DefaultFrameInfo) ?? GetPart<DefaultFrameInfo>(map, layer.DicNames.DefaultFrameInfo),
                CommonWallFrameInfo = WithVectorsOf(frameHost, GetPart<CommonWallFrameInfo>(map, layer.DicNames.CommonWallFrameInfo)),
                AdditionalDetailsManager = GetPart<AdditionalDetailsManager>(map, layer.DicNames.AdditionalDetailsManager),
                AdditionalElementsManager = GetPart<AdditionalDetailsManager>(map, layer.DicNames.AdditionalElementsManager),
                SideSegments = GetPart<List<EndFrameSegment>>(map, layer.DicNames.SideSegments) ?? new List<EndFrameSegment>(),
                VerticalSegmentGroups = GetPart<List<VerticalFrameSegmentGroup>>(map, layer.DicNames.VerticalFrameSegmentGroups) ?? new List<VerticalFrameSegmentGroup>(),
                FrameOpenings = GetPart<List<FrameOpening>>(map, layer.DicNames.FrameOpenings) ?? new List<FrameOpening>(),
                TJoinsManger = GetPart<TJoinsManager>(map, layer.DicNames.TJoinsManger) ?? new TJoinsManager(),
                TopLeftProfileSegmentGroup = GetPart<LeftProfileSegmentGroup<TopProfileSegment>>(map, layer.DicNames.TopLeftProfileSegmentGroup) ?? new LeftProfileSegmentGroup<TopProfileSegment>(),
                TopRightProfileSegmentGroup = GetPart<RightProfileSegmentGroup<TopProfileSegment>>(map, layer.DicNames.TopRightProfileSegmentGroup) ?? new RightProfileSegmentGroup<TopProfileSegment>(),
                BottomLeftProfileSegmentGroup = GetPart<LeftProfileSegmentGroup<BottomProfileSegment>>(map, layer.DicNames.BottomLeftProfileSegmentGroup) ?? new LeftProfileSegmentGroup<BottomProfileSegment>(),
                BottomRightProfileSegmentGroup = GetPart<RightProfileSegmentGroup<BottomProfileSegment>>(map, layer.DicNames.BottomRightProfileSegmentGroup) ?? new RightProfileSegmentGroup<BottomProfileSegment>(),
                SplitsOfFrame = GetPart<FrameSplits>(map, layer.DicNames.SplitsOfFrame) ?? new FrameSplits(),
                ExternalAdditionalFrameElements = GetPart<ExternalAdditionalFrameElements>(map, layer.DicNames.ExternalAdditionalFrameElements) ?? new ExternalAdditionalFrameElements(),
                AdditionalHorizontalElements = GetPart<List<AdditionalHorizontalElement>>(map, layer.DicNames.AdditionalHorizontalElements) ?? new List<AdditionalHorizontalElement>(),
                AdditionalVerticalElements = GetPart<List<AdditionalVerticalElement>>(map, layer.DicNames.AdditionalVerticalElements) ?? new List<AdditionalVerticalElement>(),
                MiddleStudManager = GetPart<StudManager>(map, layer.DicNames.MiddleStudManager),
                BottomPad = GetPart<ProfileSegmentGroup<BottomProfileSegment>>(map, layer.DicNames.BottomPad) ?? new ProfileSegmentGroup<BottomProfileSegment>(),
                TopCover = GetPart<ProfileSegmentGroup<TopProfileSegment>>(map, layer.DicNames.TopCover) ?? new ProfileSegmentGroup<TopProfileSegment>(),
                TopProfileNodes = GetPart<List<ProfileNode>>(map, layer.DicNames.TopProfileNodes) ?? new List<ProfileNode>(),
                BottomProfileNodes = GetPart<List<ProfileNode>>(map, layer.DicNames.BottomProfileNodes) ?? new List<ProfileNode>(),
                NoggingManagers = GetPart<NoggingManagers>(map, layer.DicNames.NoggingManagers) ?? new NoggingManagers(),
                VerticalNoggingManagers = GetPart<NoggingManagers>(map, layer.DicNames.VerticalNoggingManagers) ?? new NoggingManagers(),
                CutOpeningNoggingManagers = GetPart<NoggingManagers>(map, layer.DicNames.CutOpeningNoggingManagers) ?? new NoggingManagers(),
                VerticalFreeNoggingManager = GetPart<NoggingsManager>(map, layer.DicNames.VerticalFreeNoggingManager) ?? new NoggingsManager(),
                FrameDetailsId = GetPart<string>(map, layer.DicNames.FrameDetailsId),
                VerticalHoleManager = GetPart<AdditionalDetailsManager>(map, layer.DicNames.VerticalHoleManager),
                DetailsOnHorizontalManager = GetPart<AdditionalDetailsManager>(map, layer.DicNames.DetailsOnHorizontalManager),
                DetailsOnStudsJoistsManager = GetPart<AdditionalDetailsManager>(map, layer.DicNames.DetailsOnStudsJoistsManager),
                BracingManager = GetPart<BracingManager>(map, layer.DicNames.BracingManager),
                BracingGroupManager = GetPart<BracingGroupManager>(map, layer.DicNames.BracingGroupManager) ?? new BracingGroupManager()
            }).ToList();
        }

        private static T GetPart<T>(IDictionary<string, string> map, string key) where T : class
        {
            // An absent key gives null, as does a result that is not a T, so the caller's ??
            // supplies the default.
            return map.TryGetValue(key, out var xml) ? Serializer.DeserializeXml(xml, typeof(T)) as T : null;
        }

        /// <summary>
        /// Wraps the host in a new FramingHost, so each frame's FramingHost and vectors come from
        /// that wrapper.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(this HostObject host)
        {
            return GetTotalFramesFromElement(new FramingHost(host));
        }

        /// <summary>
        /// Gives the same list as the extension overload above, with one frame for each stored
        /// layer.
        /// </summary>
        public static List<TotalFrame> GetAllTotalFramesFromElement(this HostObject host)
        {
            return GetTotalFramesFromElement(host);
        }

        /// <summary>
        /// The frame of the host's main frame layer, else its first frame.
        /// </summary>
        public static TotalFrame GetMainFrame(FramingHost frameHost)
        {
            // Gives null when the host stores no frames.
            var frames = GetTotalFramesFromElement(frameHost);
            // For example, with a layer of another type stored before a Frame layer, the Frame
            // layer's frame is returned. With no Frame layer, the first frame is returned.
            return frames.FirstOrDefault(x => x.LayerInfo?.MainLayer?.FramingLayerType == FrameLayerType.Frame) ??
                   frames.FirstOrDefault();
        }

        /// <summary>
        /// The width of the frame along its left to right direction: the span of its end studs and of the plates of
        /// its top and bottom profiles (which run its whole width); 0 where it has none of them.
        /// </summary>
        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, Classes.Profile.HostObjectProfileInLayer profile, TotalFrame frame)
        {
            // Without stored vectors, the model's X axis is used as left to right.
            var leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight ?? XYZ.BasisX;
            // Null side segments and null or curveless profile curves are dropped before their end
            // points are read.
            var along = (sideSegments ?? new List<EndFrameSegment>()).Select(x => x?.ProfileCurve)
                .Concat(frame?.ProfileSegments().Select(x => x.ProfileCurve) ?? Enumerable.Empty<Classes.Profile.ProfileCurve>())
                .Where(x => x?.GetCurve() != null)
                .SelectMany(x => new[] { x.GetStartPoint(), x.GetEndPoint() })
                .Select(x => x.DotProduct(leftToRight)).ToList();
            // Dot products give signed positions along the direction, so the span does not depend
            // on the origin. For example, ends projected at 2, 2.5, 0.5 and 14 give 14 − 0.5 =
            // 13.5.
            return along.Count == 0 ? 0 : along.Max() - along.Min();
        }

        /// <summary>
        /// Removes every frame stored on the host.
        /// </summary>
        public static void DeleteEntity(FramingHost frameHost)
        {
            // The one entity holds every layer's parts, so this clears all frames of the host at
            // once. Like any Revit model change, it needs an open transaction.
            var schema = WallFrameDataPerisistance.GetSchema();
            if (schema != null)
                frameHost?.DirectFrameHost?.DeleteEntity(schema);
        }

        /// <summary>
        /// The frame's vectors are its host's, as when it was framed (a Revit XYZ has no XML form, so none are stored),
        /// and so is its start to end direction, whatever the frame kept (one copied from another host kept that host's).
        /// </summary>
        private static CommonWallFrameInfo WithVectorsOf(FramingHost frameHost, CommonWallFrameInfo info)
        {
            // A null info is returned unchanged, so GetTotalFramesFromElement assigns null.
            if (info != null)
            {
                // The vectors are overwritten on each read, so the info follows the vectors of the
                // FramingHost passed in.
                info.FrameV = frameHost.Fv;
                // The Revit vector is copied into the serialization XYZ type that the info holds.
                info.StartToEndDirection = new GarveDex.Revit.Extentions.Serialization.XYZ(frameHost.Fv.LeftToRight);
            }
            return info;
        }
    }
}
