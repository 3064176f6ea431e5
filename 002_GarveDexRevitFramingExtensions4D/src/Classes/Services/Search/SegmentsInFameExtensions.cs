using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Finds the segments of a frame's stored parts by the beams placed on them.
    /// </summary>
    public static class SegmentsInFameExtensions
    {
        /// <summary>The stud of the frame's stud groups whose beams include the beam; null when there is none.</summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(TotalFrame frame, string beamUid)
        {
            return frame?.VerticalSegmentGroups?.Where(x => x?.Segments != null).SelectMany(x => x.Segments)
                .FirstOrDefault(x => x != null && x.IsBeamPresent(beamUid));
        }

        /// <summary>The brace of the frame's brace groups whose beams include the beam; null when there is none.</summary>
        public static VerticalFrameSegment FindBracingGroupSegmentByBeamUid(TotalFrame frame, string beamUid)
        {
            return frame?.BracingGroupManager?.Groups?.Where(x => x?.Items != null).SelectMany(x => x.Items)
                .FirstOrDefault(x => x != null && x.IsBeamPresent(beamUid));
        }
    }
}
