using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    /// <summary>
    /// How far a stud's bottom stays above the bottom profile segment that it joins.
    /// </summary>
    public static class ProfileBottomOffsetCalculator
    {
        /// <summary>
        /// To the plates' inner face: the frame's offset from its host's bottom and the bottom plates and pad. 0
        /// where the stud joins no segment.
        /// </summary>
        public static double GetBottomOffset(TotalFrame frame, ProfileSegment segment)
        {
            return segment == null ? 0 : frame.GetBottomOffset(false);
        }

        /// <summary>
        /// To the outer face of the plates (the last beam's external face): the frame's offset alone.
        /// </summary>
        public static double GetBottomOffsetToLastBeamExternal(TotalFrame frame, ProfileSegment segment)
        {
            return segment == null ? 0 : frame.GetBottomOffset(true);
        }
    }
}
