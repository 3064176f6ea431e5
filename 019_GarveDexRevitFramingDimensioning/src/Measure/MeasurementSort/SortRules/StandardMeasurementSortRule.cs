/*
 * Places a measurement at one end of a perpendicular total and points its Direction away from that
 * total's center, so later offsets push it outward. Horizontal measurements are placed against a
 * vertical total and vertical ones against a horizontal total. Diagonal measurements only get a
 * zero Direction.
 */
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SortRules
{
    public class StandardMeasurementSortRule : IMeasurementSortRule
    {
        public void DiagonalSort(Measurement measurement)
        {
            // A zero Direction makes any offset taken along it zero, as in
            // MeasurementSorter.OffsetDimension.
            measurement.Direction = XYZ.Zero;
        }

        public void HorizontalSort(Measurement measurement, VerticalDirection direction, Measurement verticalTotal)
        {
            // ByElement on a measurement without the Unique flag picks the total end nearest the
            // measurement's center; every other case picks an end by the requested direction.
            XYZ point = direction == VerticalDirection.ByElement &&
                        !measurement.MeasurementState.HasFlag(MeasurementState.Unique)
                ? GetMeasurementSidePoint(verticalTotal, measurement.Center)
                : GetHorizontalSidePoint(verticalTotal, direction);
            UpdateMeasurementLocation(measurement, point, verticalTotal);
        }

        public void VerticalSort(Measurement measurement, HorizontalDirection direction, Measurement horizontalTotal)
        {
            XYZ point = direction == HorizontalDirection.ByElement &&
                        !measurement.MeasurementState.HasFlag(MeasurementState.Unique)
                ? GetMeasurementSidePoint(horizontalTotal, measurement.Center)
                : GetVerticalSidePoint(horizontalTotal, direction);
            UpdateMeasurementLocation(measurement, point, horizontalTotal);
        }

        private void UpdateMeasurementLocation(Measurement measurement, XYZ moveToPoint, Measurement total)
        {
            measurement.MoveTo(moveToPoint);
            // Direction is recomputed after the move, so it points from the total's center to the
            // chosen end.
            measurement.Direction = (moveToPoint - total.Center).Normalize();
        }

        private XYZ GetMeasurementSidePoint(Measurement measurementTotal, XYZ point)
        {
            var projectionOfPoint = ProjectionUtils.GetPointProjected(
                measurementTotal.MeasureLine, point);

            // The point is first projected onto the total's measure line, so only its position
            // along the total counts; on a tie LastMeasure wins.
            return projectionOfPoint.DistanceTo(measurementTotal.FirstMeasure) <
                   projectionOfPoint.DistanceTo(measurementTotal.LastMeasure)
                ? measurementTotal.FirstMeasure
                : measurementTotal.LastMeasure;
        }

        private XYZ GetHorizontalSidePoint(Measurement verticalTotal, VerticalDirection verticalDirection)
        {
            // Bottom selects FirstMeasure; every other value, including ByElement on a Unique
            // measurement, selects LastMeasure.
            return verticalDirection == VerticalDirection.Bottom
                ? verticalTotal.FirstMeasure
                : verticalTotal.LastMeasure;
        }

        private XYZ GetVerticalSidePoint(Measurement horizontalTotal, HorizontalDirection horizontalDirection)
        {
            // Left selects FirstMeasure; every other value selects LastMeasure.
            return horizontalDirection == HorizontalDirection.Left
                ? horizontalTotal.FirstMeasure
                : horizontalTotal.LastMeasure;
        }
    }
}
