/*
 * Strategy that takes a whole set of measurements together with the element measure of the whole
 * system and returns the joined sequence of measurements.
 */
using System.Collections.Generic;
using GarveDex.CollectionExtensions;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public interface IMeasurementJoinStrategy
    {
        IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements,  ElementMeasureBase wholeSystem);
    }
}
