/*
 * Returns the single point given at construction for every measurement, so all of them share one
 * side and, in MeasurementSorter, one offset counter.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class StandardSideProvider : IMeasurementSideProvider
    {
        private XYZ _sidePoint;

        public StandardSideProvider(XYZ sidePoint)
        {
            _sidePoint = sidePoint;
        }

        public XYZ Provide(Measurement measurement)
        {
            return _sidePoint;
        }
    }
}
