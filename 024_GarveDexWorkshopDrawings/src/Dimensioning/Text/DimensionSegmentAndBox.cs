/*
 * Pairs a dimension segment with its estimated text box. TextWidth and TextHeight are set in model
 * feet by TextWidthInRevitUtils.GetBox.
 */
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Dimensioning.Text {
    public class DimensionSegmentAndBox {
        public DimensionSegment Segment { get; set; }
        public PointsAndTransform Box { get; set; }
        public double TextWidth { get; set; }
        public double TextHeight { get; set; }

        public DimensionSegmentAndBox(
            DimensionSegment segment, PointsAndTransform box) {
            Segment = segment;
            Box = box;
        }
    }
}
