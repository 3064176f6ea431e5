/*
 * Holds a Revit Dimension together with an IndependentTag, so both can be passed around as one
 * result.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class DimensionAndTag
    {
        public Dimension Dimension { get; set; }
        public IndependentTag Tag { get; set; }
        /// <summary>
        /// Stores both arguments as given, without checking them.
        /// </summary>
        public DimensionAndTag(Dimension dimension, IndependentTag tag)
        {
            Dimension = dimension;
            Tag = tag;

        }
    }
}
