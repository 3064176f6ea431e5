/*
 * Collects consecutive dimension segments whose text boxes overlap, in dimension order. It
 * supplies the centre and total text width that DimensionTextAdjuster uses to spread the texts
 * apart.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Dimensioning.Text {
    public class DimensionIntersectingTextRun {
        public List<DimensionSegmentAndBox> SegmentsInRun {
            get { return _segmentsInRun; }
        }

        readonly List<DimensionSegmentAndBox> _segmentsInRun = new List<DimensionSegmentAndBox>();

        public DimensionIntersectingTextRun(
            DimensionSegmentAndBox segmentAndBox) {
            _segmentsInRun.Add(segmentAndBox);
        }

        public bool IsIntersecting(DimensionSegmentAndBox segment) {
            // Compares only with the last added box, so overlap is chained rather than checked
            // against the whole run. The constructor guarantees that a last box exists.
            return _segmentsInRun.LastOrDefault().Box.IsIntersecting(segment.Box);
        }

        public void Add(DimensionSegmentAndBox current) {
            _segmentsInRun.Add(current);
        }

        public bool IsValid() {
            // A run of one segment has nothing to separate.
            return _segmentsInRun.Count > 1;
        }

        public XYZ GetCompressedLineCenter() {
            return _segmentsInRun.Select(x => x.Segment.Origin).ToList().GetMiddlePoint();
        }

        public double GetUncompressedLength() {
            return _segmentsInRun.Sum(x => x.TextWidth);
        }
    }
}
