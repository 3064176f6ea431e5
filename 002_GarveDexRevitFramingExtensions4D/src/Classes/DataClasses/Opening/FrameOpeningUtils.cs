using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;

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

        /// <summary>
        /// The frame's opening whose framing holds the beam (its cripples, its header's or sill's ridge cripples, a
        /// join's cripples); null when none does.
        /// </summary>
        public static FrameOpening FindOpeningByBeamUid(TotalFrame frame, string beamUid)
        {
            return frame?.FrameOpenings?.FirstOrDefault(x => x != null && GetOpeningStuds(x).Any(s => s?.IsBeamPresent(beamUid) == true));
        }

        /// <summary>
        /// Joins the frame's openings that are framed as one anew. The frame generator of this build frames each
        /// opening alone and stores no joins, so the openings stay as they are stored.
        /// </summary>
        public static void RecalculateJoinedOpenings(List<FrameOpening> openings, TotalFrame frame, GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            Autodesk.Revit.DB.Plane profilePlane, bool updateOpeningsInfo)
        {
        }

        private static IEnumerable<VerticalFrameSegment> GetOpeningStuds(FrameOpening opening)
        {
            var managers = new List<StudManager> { opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager };
            if (opening.IsJoinedOpening())
            {
                managers.AddRange(opening.JoinedOpening.TopCrippleManagers);
                managers.AddRange(opening.JoinedOpening.BottomCrippleManagers);
            }
            var ridges = new[] { opening.HeaderFrame, opening.SillFrame }.Where(x => x?.TopCripleRidges != null)
                .SelectMany(x => x.TopCripleRidges.CrippleRidges);
            return managers.Where(x => x?.Studs != null).SelectMany(x => x.Studs).Concat(ridges)
                .Concat(opening.IsJoinedOpening() ? opening.JoinedOpening.OpeningsInJoin.Where(x => x != null).SelectMany(GetOpeningStuds) : Enumerable.Empty<VerticalFrameSegment>());
        }
    }
}
