/*
 * Chooses which Revit Reference of an ElementMeasure to dimension, given the measuring direction
 * and the direction along which measurements are ordered.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public interface IMeasureReferenceRule
    {
        Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection);
    }
}
