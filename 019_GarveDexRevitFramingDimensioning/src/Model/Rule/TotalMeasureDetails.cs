/*
 * Holds options for total dimensions: which directions to measure, which side each one sits on,
 * the linked-model and text-moving switches, the dimension type and the text notes. Vertical and
 * horizontal totals are on by default and diagonal is off.
 */
using GarveDex.Common.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class TotalMeasureDetails
    {
        public bool MeasureVerticalTotal { get; set; } = true;
        public bool MeasureHorizontalTotal { get; set; } = true;

        public bool MeasureDiagonalTotal { get; set; } = false;

        public bool MeasureElementsFromLinkedModels { get; set; } = false;
        public bool MoveOutIntersectedDimensionText { get; set; } = false;

        public VerticalDirection HorizontalTotalDimensionSide { get; set; } = VerticalDirection.Top;
        public HorizontalDirection VerticalTotalDimensionSide { get; set; } = HorizontalDirection.Right;

        /// <summary>
        /// Horizontal and diagonal types are read-only views of VerticalDimensionType, so all three
        /// share one setting, and changing the vertical type changes them all.
        /// </summary>
        public DisplayModel HorizontalDimensionType
        {
            get { return VerticalDimensionType; }
        }

        public DisplayModel VerticalDimensionType { get; set; } = new DisplayModel();

        public DisplayModel DiagonalDimensionType
        {
            get { return VerticalDimensionType; }
        }

        public TextNoteText HorizontalTextNote { get; set; } = new TextNoteText();
        public TextNoteText VerticalTextNote { get; set; } = new TextNoteText();
    }
}
