/*
 * Argument contract that carries the Revit View as a settable property V.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    public interface IMeasurementBoundingLinesArgs
    {
        View V { get; set; }
    }
}
