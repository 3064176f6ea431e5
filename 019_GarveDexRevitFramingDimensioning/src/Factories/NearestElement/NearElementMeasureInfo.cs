using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    /// <summary>
    /// The elements nearest to a measured element, each with the strategy that measures it into the element's main
    /// measurement, and the manager that moves such measurements to their sides.
    /// </summary>
    public class NearElementMeasureInfo
    {
        public List<MeasurableAndMeasurementStrategy> Near { get; } = new List<MeasurableAndMeasurementStrategy>();

        public MoveToSideManager MoveToSideManager { get; set; } = new MoveToSideManager();

        public class MeasurableAndMeasurementStrategy
        {
            public MeasurableAndMeasurementStrategy(ElementMeasureBase measurable, IMeasurementStrategy measurementStrategy)
            {
                Measurable = measurable;
                MeasurementStrategy = measurementStrategy;
            }

            public ElementMeasureBase Measurable { get; }

            public IMeasurementStrategy MeasurementStrategy { get; }
        }
    }
}
