/*
 * Looks up vertical and horizontal framing segments, and beam positions, inside a TotalFrame for
 * Revit elements. Vertical lookups use a sorted segment list built by GetSegments, which callers
 * can build once and pass in. A segment UID plus a beam index string picks one member of a grouped
 * segment, and GetBeamNumberInSegment produces that index. Horizontal lookups wrap plate, nogging
 * or additional horizontal segments in VerticalFrameSegment. Most methods swallow exceptions and
 * return null, false, INVALID or "0" instead.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services.Search
{
    public static class SearchInFrameUtils
    {
        /// <summary>
        /// Passing allVerticalRealBeamLines skips rebuilding the segment list on every call. The
        /// UID match is replaced by a segment whose TMP_TAG3 equals the UID and whose TMP_TAG2
        /// equals beamNumberInSegment; e.g. UID "A" and beam number "1" with group members tagged
        /// "0" and "1" returns the "1" member. Any exception gives null.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentBySegmentUid(this TotalFrame frame, Document doc,
            string segmentUid, bool includeSegmentsWithNoBeams = true, bool includeKings = true,
            string beamNumberInSegment = "0", List<VerticalFrameSegment> allVerticalRealBeamLines = null)
        {
            try
            {
                if (allVerticalRealBeamLines == null)
                {
                    allVerticalRealBeamLines = GetSegments(frame, doc, includeSegmentsWithNoBeams, includeKings);
                }

                var allSegmentsWithSelectedUID = allVerticalRealBeamLines.FirstOrDefault(x => x.UID == segmentUid);

                if (allSegmentsWithSelectedUID != null)
                {
                    // Group members are looked up only when a segment with the UID itself exists;
                    // a UID present only in TMP_TAG3 gives null.
                    var possibleGroupSegments = allVerticalRealBeamLines.FindAll(x => x.TMP_TAG3 == segmentUid);

                    if (possibleGroupSegments.Any())
                    {
                        var regularSegment = possibleGroupSegments.Find(x => x.TMP_TAG2 == beamNumberInSegment);
                        if (regularSegment != null)
                        {
                            allSegmentsWithSelectedUID = regularSegment;
                        }
                    }
                }

                return allSegmentsWithSelectedUID;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Plates and additional horizontals are always requested; the flags control only empty
        /// segments, king studs and additional studs.
        /// </summary>
        public static List<VerticalFrameSegment> GetSegments(TotalFrame frame, Document doc,
            bool includeSegmentsWithNoBeams = true, bool includeKings = true, bool includeAdditionalStuds = true)
        {
            return frame.GetVerticalSegmentsSortedFromStart(doc, logException: true, includeTopBottomPlates: true,
                includeSegmentsWithNoBeams, includeKings: includeKings, includeAdditionalHorizontals: true,
                includeAdditionalStuds: includeAdditionalStuds);
        }

        /// <summary>
        /// Counts only beams whose FacingOrientation matches the frame's LeftToRight under
        /// VectorUtils.IsVectorsEqualAnySide and returns the target's index among them, e.g. B1 and
        /// B3 matching, B2 not: B3 gives "1". A missing segment or beam, or an error, gives "0",
        /// the default beam number of FindVerticalSegmentBySegmentUid.
        /// </summary>
        public static string GetBeamNumberInSegment(TotalFrame frame, string segmentBeamUid, Document doc)
        {
            try
            {
                var segmentOfBeam = SegmentsInFameExtensions.FindVerticalSegmentByBeamUid(frame, segmentBeamUid);

                if (segmentOfBeam != null)
                {
                    var beamCounter = 0;
                    foreach (var beam in segmentOfBeam.GetAllBeams(doc))
                    {
                        if (VectorUtils.IsVectorsEqualAnySide(beam.FacingOrientation,
                                frame.CommonWallFrameInfo.FrameV.LeftToRight))
                        {
                            if (beam.UniqueId == segmentBeamUid)
                            {
                                return beamCounter.ToString();
                            }

                            beamCounter++;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return "0";
        }

        /// <summary>
        /// True when some segment holds a beam with the element's UniqueId; the stud type is
        /// discarded, and null input or an exception gives false.
        /// </summary>
        public static bool IsFrameContainingElement(this TotalFrame frame, Element element)
        {
            try
            {
                if (frame != null && element != null)
                {
                    StudType stud;
                    return frame.FindAnySegmentByBeamUid(element.UniqueId, out stud) != null;
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Returns the stud type reported by FindAnySegmentByBeamUid for the element's UniqueId, or
        /// INVALID when frame or element is null.
        /// </summary>
        public static StudType GetStudTypeOfElement(this TotalFrame frame, Element element)
        {
            StudType stud = StudType.INVALID;

            try
            {
                if (frame != null && element != null)
                {
                    frame.FindAnySegmentByBeamUid(element.UniqueId, out stud);
                }
            }
            catch
            {
                // ignored
            }

            return stud;
        }

        /// <summary>
        /// Tries plates and pads, then nogging, then additional horizontals, wrapping the first hit
        /// in a VerticalFrameSegment with its UID; null when none matches.
        /// </summary>
        public static VerticalFrameSegment FindHorizontalSegmentBySegmentUid(this TotalFrame frame, Document doc,
            string segmentUid)
        {
            var topBottomSegment = frame.SearchTopBottomSegment(segmentUid);
            if (topBottomSegment != null)
            {
                return new VerticalFrameSegment(topBottomSegment, topBottomSegment.UID);
            }

            var horizontalSegment = frame.FindHorizontalNoggingSegment(segmentUid);

            if (horizontalSegment != null)
            {
                return new VerticalFrameSegment(horizontalSegment, horizontalSegment.UID);
            }

            var padSegment = frame.FindAdditionalHorizontalBySegmentUid(segmentUid)?.CreatedSegment;

            if (padSegment != null)
            {
                return new VerticalFrameSegment(padSegment, padSegment.UID);
            }

            return null;
        }
    }
}
