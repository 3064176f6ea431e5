/*
 * Maps a measurement to an XYZ that gives its side.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public interface IMeasurementSideProvider
    {
        XYZ Provide(Measurement measurement);
    }
}
