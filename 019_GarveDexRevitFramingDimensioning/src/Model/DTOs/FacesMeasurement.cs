using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// The measurements of an element's faces and its total horizontal and vertical sizes.
    /// </summary>
    public class FacesMeasurement
    {
        public FacesMeasurement(IEnumerable<Measurement> measurements, Measurement totalHorizontal, Measurement totalVertical)
        {
            Measurements = measurements;
            TotalHorizontal = totalHorizontal;
            TotalVertical = totalVertical;
        }

        public IEnumerable<Measurement> Measurements { get; }

        public Measurement TotalHorizontal { get; }

        public Measurement TotalVertical { get; }
    }
}
