using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Common
{
    public static class ProfileSegmentUtils
    {
        /// <summary>
        /// The top plate segment under a top cover segment, or the bottom plate segment over a bottom pad segment:
        /// a cover or pad is laid on the profile segment of its UID. Null where the frame has none.
        /// </summary>
        public static ProfileSegment GetAssociatedTopBottomPlateSegmentFromPadOrCover(TotalFrame frame, ProfileSegment padOrCover, StudType studType)
        {
            return studType == StudType.BottomPad
                ? frame.FindBottomProfileSegment(padOrCover?.UID)
                : frame.FindTopProfileSegment(padOrCover?.UID);
        }
    }
}
