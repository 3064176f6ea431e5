using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
        /// <summary>
        /// Whether a parameter has a unit to convert its values by (a length, an area...); a number or text has none.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId unitType)
        {
            return unitType != null && !unitType.Empty();
        }

        /// <summary>
        /// A default length in internal units: metricMillimeters in a metric document, imperialInches otherwise.
        /// </summary>
        public static double DefaultLengthToApiByDocumentUnits(Document doc, double metricMillimeters, double imperialInches)
        {
            return doc.DisplayUnitSystem == DisplayUnit.METRIC
                ? UnitUtils.ConvertToInternalUnits(metricMillimeters, UnitTypeId.Millimeters)
                : UnitUtils.ConvertToInternalUnits(imperialInches, UnitTypeId.Inches);
        }
    }
}
