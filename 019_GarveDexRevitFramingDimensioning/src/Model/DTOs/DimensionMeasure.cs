using Autodesk.Revit.DB;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// A measurement to create a dimension of, with the dimension type and tag type it takes (where it has them) and
    /// its split settings.
    /// </summary>
    public class DimensionMeasure
    {
        public DimensionMeasure(Measurement measurement, DimensionType dimensionType, ElementType tagType, SplitDimensionOnEqualitySettings splitSettings)
        {
            Measurement = measurement;
            DimensionType = Maybe<DimensionType>.Some(dimensionType);
            TagType = tagType;
            SplitSettings = splitSettings;
        }

        public Measurement Measurement { get; }

        public Maybe<DimensionType> DimensionType { get; }

        public ElementType TagType { get; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; }
    }
}
