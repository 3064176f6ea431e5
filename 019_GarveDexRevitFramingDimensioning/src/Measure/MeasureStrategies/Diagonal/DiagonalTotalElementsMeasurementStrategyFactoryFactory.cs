/*
 * Produces measurement strategies by handing each request to a
 * ByDirectionMeasurementStrategyFactory built from the stored view and element right and up
 * directions. The result therefore depends only on that factory and the three arguments passed
 * straight through.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalTotalElementsMeasurementStrategyFactoryFactory : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        private readonly View _view;
        private readonly XYZ _rightDirectionElement;
        private readonly XYZ _upDirectionElement;

        public DiagonalTotalElementsMeasurementStrategyFactoryFactory(
            View view, XYZ rightDirectionElement, XYZ upDirectionElement, bool isSectionMeasurement)
        {
            _view = view;
            _rightDirectionElement = rightDirectionElement;
            _upDirectionElement = upDirectionElement;
        }

        public IMeasurementStrategy Create(
            ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide side)
        {
            // A new inner factory is built on every call, and nothing is kept between calls.
            var directionFactory = new ByDirectionMeasurementStrategyFactory(
                _view, _rightDirectionElement, _upDirectionElement);
            return directionFactory.Create(elementPositionInView, measurementDetails, side);
        }
    }
}
