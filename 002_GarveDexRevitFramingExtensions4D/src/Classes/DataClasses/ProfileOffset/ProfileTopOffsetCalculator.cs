using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    /// <summary>
    /// How far a stud's top stays below the top profile segment that it joins.
    /// </summary>
    public static class ProfileTopOffsetCalculator
    {
        /// <summary>
        /// To the plates' inner face: the frame's offset from its host's top and the top plates and cover;
        /// <paramref name="plateOffset"/> is the plates' and cover's part. 0 where the stud joins no segment.
        /// </summary>
        public static double GetTopOffset(TotalFrame frame, ProfileSegment segment, out double plateOffset)
        {
            plateOffset = 0;
            if (segment == null)
            {
                return 0;
            }

            var offset = frame.GetTopOffset(false);
            plateOffset = offset - frame.GetTopOffset(true);
            return offset;
        }

        /// <summary>
        /// To the outer face of the plates (the last beam's external face): the frame's offset alone.
        /// </summary>
        public static double GetTopOffsetoLastBeamExternal(TotalFrame frame, ProfileSegment segment,
            out double plateOffset)
        {
            plateOffset = 0;
            return segment == null ? 0 : frame.GetTopOffset(true);
        }
    }
}
