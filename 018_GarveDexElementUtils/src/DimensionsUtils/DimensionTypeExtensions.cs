using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.DimensionsUtils
{
    public static class DimensionTypeExtensions
    {
        /// <summary>The type's dimension line snap distance (paper space); 0 where it has none.</summary>
        public static double GetSnapDistance(this DimensionType dimensionType)
        {
            return DimensionUtils.GetDimensionSnapDistance(dimensionType);
        }
    }
}
