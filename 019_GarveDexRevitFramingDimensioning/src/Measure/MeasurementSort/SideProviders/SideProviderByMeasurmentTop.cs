/*
 * Returns the top of the measurement's Gabarit as its side point, or its center when Gabarit is
 * null.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class SideProviderByMeasurmentTop : IMeasurementSideProvider
    {
        public XYZ Provide(Measurement measurement)
        {
            return measurement.Gabarit != null ? measurement.Gabarit.Top : measurement.Center;
        }
    }
}
