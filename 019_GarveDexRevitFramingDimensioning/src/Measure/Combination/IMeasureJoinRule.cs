/*
 * Pairwise join rule that takes two measurements and returns a single Measurement, so applying it
 * repeatedly can reduce a list to fewer measurements.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public interface IMeasureJoinRule
    {
        Measurement Join(Measurement measurement1, Measurement measurement2);
    }
}
