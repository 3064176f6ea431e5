using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// The segments of one side of a frame's top or bottom profile, in their order along the profile.
    /// </summary>
    public class ProfileSegmentGroup<T> where T : ProfileSegment
    {
        public List<T> Segments { get; set; } = new List<T>();
    }

    /// <summary>The segments of the left side of a frame's top or bottom profile.</summary>
    public class LeftProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment { }

    /// <summary>The segments of the right side of a frame's top or bottom profile.</summary>
    public class RightProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment { }
}
