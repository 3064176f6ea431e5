/*
 * Gathers every reference of every given element into one measurement along the order direction,
 * where each is placed in order by its position and a repeat at a taken position is kept only as a
 * duplicate.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    /// <summary>
    /// Measures all the references of the elements along one direction, in one measurement that moves to the side.
    /// </summary>
    public class ReferencesMeasurementStrategy : IMeasurementStrategy
    {
        private readonly XYZ _orderDirection;
        private readonly XYZ _side;

        public ReferencesMeasurementStrategy(XYZ orderDirection, XYZ side)
        {
            _orderDirection = orderDirection;
            _side = side;
        }

        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            // The side vector becomes the measurement's Direction, the side its dimension line is
            // later moved to.
            var measurement = new Measurement(_orderDirection, _side);
            foreach (var measurable in measurables)
            {
                foreach (var reference in measurable.GetAllReferences())
                {
                    measurement.Add(reference.Key, reference.Value);
                }
            }
            // With fewer than two distinct positions TotalSegements is zero, so nothing is
            // returned.
            return measurement.TotalSegements > 0 ? new List<Measurement> { measurement } : new List<Measurement>();
        }
    }
}
