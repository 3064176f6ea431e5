using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How one element is measured at its faces: which totals it gets, the sides they lie on and the offset of its
    /// dimensions from the element.
    /// </summary>
    public class ElementMeasureRule
    {
        public double BaseOffset { get; set; } = 1;

        public bool MeasureHorizontalTotal { get; set; } = true;

        public bool MeasureVerticalTotal { get; set; } = true;

        /// <summary>The side (bottom or top) the horizontal total lies on.</summary>
        public VerticalDirection HorizontalTotalDimensionSide { get; set; } = VerticalDirection.Top;

        /// <summary>The side (left or right) the vertical total lies on.</summary>
        public HorizontalDirection VerticalTotalDimensionSide { get; set; } = HorizontalDirection.Right;

        public OpeningMeasureSettings OpeningSettings { get; set; } = new OpeningMeasureSettings();
    }
}
