/*
 * Holds one cut kind's dimensioning switches and minimum size; the cut kind counts as measured
 * when either horizontal or vertical dimensions are enabled.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class CutMeasureSettings
    {
        public bool IsExpandedUI { get; set; } = true;

        public bool CreateHorizontalDimensions { get; set; }

        public bool CreateVerticalDimensions { get; set; }

        public bool JoinDimensions { get; set; }

        public double DimensionIfGreaterThan { get; set; }

        public bool HasMeasures()
        {
            return CreateHorizontalDimensions || CreateVerticalDimensions;
        }
    }
}
