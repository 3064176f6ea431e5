using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// A horizontal and a vertical measurement of one object, e.g. its overall sizes.
    /// </summary>
    public class MeasurementPair
    {
        public MeasurementPair(Measurement horizontal, Measurement vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public Measurement Horizontal { get; }

        public Measurement Vertical { get; }
    }
}
