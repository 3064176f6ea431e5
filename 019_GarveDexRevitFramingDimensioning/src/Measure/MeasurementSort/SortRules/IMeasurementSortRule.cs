/*
 * Sort rule with one method per orientation. Horizontal and vertical sorting also receive a
 * direction and the total measurement of the opposite orientation, while diagonal sorting receives
 * only the measurement.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SortRules
{
    public interface IMeasurementSortRule
    {
        void HorizontalSort(Measurement measurement, VerticalDirection direction, Measurement verticalTotal);

        void VerticalSort(Measurement measurement, HorizontalDirection direction, Measurement horizontalTotal);

        void DiagonalSort(Measurement measurement);
    }
}
