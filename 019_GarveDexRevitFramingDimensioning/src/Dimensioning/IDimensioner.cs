/*
 * Contract for creating Revit dimensions in a view from a measurement, with or without an offset,
 * or from an explicit line and reference array. It uses the settable DimensionType and
 * SplitSettings.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    public interface IDimensioner
    {
        IList<Dimension> CreateDimension(View view, MeasurementBase measurement);

        IList<Dimension> CreateDimension(View view, MeasurementBase measurement, double offset);
        
        Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray refArray);

        DimensionType DimensionType { get; set; }

        SplitDimensionOnEqualitySettings SplitSettings { get; set; }
    }
}
