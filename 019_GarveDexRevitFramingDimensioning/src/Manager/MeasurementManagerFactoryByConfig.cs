using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// The measurement manager of a dimensioning of the view: along its right and up directions, dimensions one
    /// snap distance (at the view's scale) from what they measure and one more from each other.
    /// </summary>
    public class MeasurementManagerFactoryByConfig
    {
        private readonly IProvider<View> _viewProvider;

        public MeasurementManagerFactoryByConfig(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public MeasurementManager Create(MeasureConfigurationSettings settings)
        {
            View view = _viewProvider.Provide();
            return new MeasurementManager(view.RightDirection, view.UpDirection, new MeasurementSorter(1, 1, view.Scale), view);
        }
    }
}
