/*
 * Turns a set of Revit elements into one SystemMeasurementInfo that describes them as a whole.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public interface IElementMeasureStrategy
    {
        SystemMeasurementInfo Measure(IEnumerable<Element> element);
    }
}
