using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Enums;
using System;
using System.Collections.Generic;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Picks framed hosts and their frames through a frame element.
    /// </summary>
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// The selected or picked element that passes the filter, with the picked point; null when none is picked.
        /// </summary>
        public static FamilyInstance GetSingleStudOrInstance(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter filter) =>
            StudSelectionManager.GetSingleStud(uiDoc, filter, out pickedPoint, message);

        /// <summary>
        /// The host and frame of the selected or picked frame element; null when none is picked.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, bool considerSheathing, bool includeFrameLayers)
        {
            StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames frame);
            return frame;
        }

        /// <summary>
        /// The host and frame of the selected or picked frame element that passes the filter (any frame element
        /// where none is given), with the element; null when none is picked.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance selectedElement, string message = "",
            ISelectionFilter filter = null, bool considerSheathing = false, bool includeFrameLayers = false, bool checkMiddleFrame = false)
        {
            selectedElement = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames frame, filter ?? new StudSelectionFilter(true), message);
            return frame;
        }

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

        /// <summary>
        /// A framed host and, for each of its frames, the selected elements that belong to that frame.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost { get; set; }

            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames { get; } = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// The selected (or, where none are, picked) frame elements that the filter allows, grouped by the host
        /// they store and by the host's frames they belong to: the main frame, or every layer's frame when
        /// <paramref name="includeFrameLayers"/>. Hosts none of whose frames hold an element are left out.
        /// </summary>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter filter,
            string message, Func<TotalFrame, Element, bool> belongsToFrame, bool considerSheathing, bool includeFrameLayers)
        {
            var result = new List<FrameHostAndStudsWithFrame>();
            var studsByHost = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, message).OfType<FamilyInstance>()
                .Select(x => new { Stud = x, Host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(x) })
                .Where(x => x.Host != null).GroupBy(x => x.Host.UniqueId);
            foreach (var hostStuds in studsByHost)
            {
                var item = new FrameHostAndStudsWithFrame { FrameHost = hostStuds.First().Host };
                var frames = includeFrameLayers ? TotalFrameUtils.GetTotalFramesFromElement(item.FrameHost)
                    : new List<TotalFrame> { TotalFrameUtils.GetMainFrame(item.FrameHost) };
                foreach (var frame in frames.Where(x => x != null))
                {
                    var studs = hostStuds.Select(x => x.Stud).Where(x => belongsToFrame(frame, x)).ToList();
                    if (studs.Any())
                        item.StudsInFrames.Add(Tuple.Create(studs, frame));
                }
                if (item.StudsInFrames.Any())
                    result.Add(item);
            }
            return result;
        }
    }
}
