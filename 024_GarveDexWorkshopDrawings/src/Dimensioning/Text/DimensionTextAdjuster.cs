/*
 * Spreads apart dimension segment texts whose estimated boxes overlap. The adjuster gets shared
 * text info and one box per segment, then groups consecutive overlapping boxes into runs. It lays
 * each run's texts side by side along the dimension, centred on the run and lifted to alternating
 * heights.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Utilities.GenericUtils;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Dimensioning.Text {
    public class DimensionTextAdjuster {
        public void MoveOutOverlaidText(Autodesk.Revit.DB.Dimension dim) {
            // Any exception is swallowed, so a failure midway leaves earlier runs already moved.
            try {
                if (dim != null) {
                    var dimInfo =
                        TextWidthInRevitUtils.GetDimensionInfo(dim);
                    var boxes =
                        GetSegmentBoxes(dim, dimInfo);

                    var runs = GetIntersectedRuns(boxes);
                    foreach (var run in runs) {
                        MoveOutTextInRun(run, dimInfo);
                    }
                }
            }
            catch {
            }
        }

        void MoveOutTextInRun(DimensionIntersectingTextRun run,
                              TextWidthInRevitUtils.DimensionTextInfo dimInfo) {
            // The start point is the middle of the run's segment origins, moved back by half the
            // summed widths. Example: widths 2, 2 and 2 around centre 0 give a start of -3 and
            // texts at -2, 0 and 2, lifted 1.0, 1.5 and 1.0 times their heights.
            XYZ tp = run.GetCompressedLineCenter() - dimInfo.DimensionVector * run.GetUncompressedLength() / 2;

            double p1 = 1.5;
            double p = 1.0;
            // Only segments with an adjustable text position are placed and advance tp. Swapping p
            // and p1 after each one alternates the lift between 1.0 and 1.5 text heights.
            foreach (var segment in run.SegmentsInRun.Where(x=>x.Segment.IsTextPositionAdjustable())) {
                segment.Segment.TextPosition = tp + dimInfo.DimensionVector * segment.TextWidth / 2;
                segment.Segment.TextPosition += dimInfo.TextUpVector * segment.TextHeight * p;
                tp += dimInfo.DimensionVector * segment.TextWidth;

                SwapUtills.Swap(ref p, ref p1);
            }
        }

        List<DimensionIntersectingTextRun> GetIntersectedRuns(List<DimensionSegmentAndBox> boxes) {
            List<DimensionIntersectingTextRun> ret = new List<DimensionIntersectingTextRun>();
            // Fewer than two boxes give no runs. A run is kept only with two or more members: if A
            // and B overlap but C and D stand apart, the result is just [A, B].
            if (boxes != null && boxes.Count > 1) {
                DimensionIntersectingTextRun run = new DimensionIntersectingTextRun(boxes[0]);
                for (int index = 1; index < boxes.Count; index++) {
                    var current = boxes[index];
                    if (run.IsIntersecting(current)) {
                        run.Add(current);
                    }
                    else {
                        if (run.IsValid()) {
                            ret.Add(run);
                        }

                        run = new DimensionIntersectingTextRun(current);
                    }
                }

                if (run.IsValid()) {
                    ret.Add(run);
                }
            }

            return ret;
        }

        List<DimensionSegmentAndBox> GetSegmentBoxes(Autodesk.Revit.DB.Dimension dim,
                                                   TextWidthInRevitUtils.DimensionTextInfo dimInfo) {
            var ret = new List<DimensionSegmentAndBox>();
            // A dimension without a segment collection yields an empty list and so no runs.
            if (dim?.Segments != null) {
                foreach (DimensionSegment seg in dim.Segments) {
                    ret.Add(GetSegmentBox(seg, dimInfo));
                }
            }

            return ret;
        }

        DimensionSegmentAndBox GetSegmentBox(DimensionSegment dimSegment,
                                             TextWidthInRevitUtils.DimensionTextInfo dimInfo) {
            return TextWidthInRevitUtils.GetBox(dimSegment, dimInfo);
        }
    }
}
