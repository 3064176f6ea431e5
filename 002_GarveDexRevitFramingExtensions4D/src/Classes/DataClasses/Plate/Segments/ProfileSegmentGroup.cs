using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// The segments of one side of a frame's top or bottom profile, in order from left to right.
    /// </summary>
    public class ProfileSegmentGroup<T> where T : ProfileSegment
    {
        public List<T> Segments { get; set; } = new List<T>();
    }

    /// <summary>The segments of the profile left of its highest (top) or lowest (bottom) point.</summary>
    public class LeftProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment { }

    /// <summary>The segments of the profile right of its highest (top) or lowest (bottom) point.</summary>
    public class RightProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment { }

    /// <summary>
    /// A top or bottom profile as the frame's host needs it now, in its left and right groups.
    /// </summary>
    public class ProfileSegmentModel<T> where T : ProfileSegment
    {
        public LeftProfileSegmentGroup<T> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<T>();

        public RightProfileSegmentGroup<T> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<T>();
    }
}
