/*
 * Turns a sequence of element measures into a list of Measurement objects.
 */
using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public interface IMeasurementStrategy
    {
        IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables);
    }
}
