using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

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

        private static T FindSegment<T>(string uid, params ProfileSegmentGroup<T>[] groups) where T : ProfileSegment =>
            Segments(groups).FirstOrDefault(x => x.UID == uid);

        private static IEnumerable<T> Segments<T>(params ProfileSegmentGroup<T>[] groups) where T : ProfileSegment =>
            groups.Where(x => x?.Segments != null).SelectMany(x => x.Segments).Where(x => x != null);
    }
}
