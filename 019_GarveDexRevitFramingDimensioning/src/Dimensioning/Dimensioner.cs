using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    /// <summary>
    /// Creates the dimensions of measurements in a view: one dimension along each measurement's line through its
    /// references, in their order, of the dimension type set (the document's default where none is).
    /// </summary>
    public class Dimensioner : IDimensioner
    {
        public DimensionType DimensionType { get; set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public IList<Dimension> CreateDimension(View view, MeasurementBase measurement)
        {
            return CreateDimension(view, measurement, 0);
        }

        /// <summary>The measurement's dimension, its line moved by the offset along the measurement's direction; none for fewer than two references.</summary>
        public IList<Dimension> CreateDimension(View view, MeasurementBase measurement, double offset)
        {
            var dimensions = new List<Dimension>();
            if (measurement?.MeasureSegments.Count > 1)
            {
                var references = new ReferenceArray();
                foreach (Reference reference in measurement.MeasureSegments.Select(s => s.Value))
                {
                    references.Append(reference);
                }
                XYZ shift = measurement.Direction == null || measurement.Direction.IsZeroLength() ? XYZ.Zero : measurement.Direction.Normalize() * offset;
                Line line = Line.CreateBound(measurement.FirstMeasure + shift, measurement.LastMeasure + shift);
                dimensions.Add(CreateDimension(view, line, references));
            }
            return dimensions;
        }

        public Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray refArray)
        {
            return DimensionType == null
                ? view.Document.Create.NewDimension(view, dimensionLine, refArray)
                : view.Document.Create.NewDimension(view, dimensionLine, refArray, DimensionType);
        }
    }
}
