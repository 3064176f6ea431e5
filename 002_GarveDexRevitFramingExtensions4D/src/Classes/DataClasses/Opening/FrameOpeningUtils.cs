using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Finds a frame's openings.
    /// </summary>
    public static partial class FrameOpeningUtils
    {
        /// <summary>
        /// The frame's opening made for the opening element with the UID, also where it is framed joined with
        /// others; null when the frame has none.
        /// </summary>
        public static FrameOpening FindOpening(TotalFrame frame, string openingUid)
        {
            var openings = frame?.FrameOpenings?.Where(x => x != null).ToList();
            return openings?.FirstOrDefault(x => x.OpeningInfo?.OpeningUID == openingUid)
                   ?? openings?.Where(x => x.IsJoinedOpening()).SelectMany(x => x.JoinedOpening.OpeningsInJoin)
                       .FirstOrDefault(x => x?.OpeningInfo?.OpeningUID == openingUid);
        }
    }
}
