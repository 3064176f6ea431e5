using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    public static partial class WallStudSelectionManager
    {
        /// <summary>
        /// The host and frame of the selected or picked frame element, and what the element belongs to there: one of
        /// the frame's openings (its uid in <paramref name="uid"/>), a join at an end of the frame or a T join (in
        /// <paramref name="selectedJoinElem"/>), else the frame itself.
        /// </summary>
        public static FrameType GetSingleFrameOrOpeningOrJoinFromStud(UIDocument uiDoc, out FamilyInstance selectedElement, out string uid,
            out WallAndFrames wallAndFrame, out EndOrTSegment selectedJoinElem, bool checkMiddleFrame = false)
        {
            uid = null;
            selectedJoinElem = null;
            wallAndFrame = GetSingleFrameFromStud(uiDoc, out selectedElement, checkMiddleFrame: checkMiddleFrame);
            var frame = wallAndFrame?.Frames?.FirstOrDefault();
            var beamUid = selectedElement?.UniqueId;
            if (frame == null || beamUid == null)
                return FrameType.Frame;

            var opening = FrameOpeningUtils.FindOpeningByBeamUid(frame, beamUid);
            if (opening != null)
            {
                uid = opening.OpeningInfo?.OpeningUID;
                return FrameType.Opening;
            }

            var endSegment = frame.FindEndSegmentByStud(beamUid, out _);
            var tJoin = frame.FindTJoinByStud(beamUid);
            if (endSegment == null && tJoin == null)
                return FrameType.Frame;
            selectedJoinElem = new EndOrTSegment(endSegment, tJoin);
            return FrameType.Join;
        }
    }
}
