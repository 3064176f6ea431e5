/*
 * Uses each measurement's own center as its side point, so offsets start from the dimension
 * itself.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class SideProviderByMeasurment : IMeasurementSideProvider
    {
        public XYZ Provide(Measurement measurement)
        {
            return measurement.Center;
        }
    }
}
