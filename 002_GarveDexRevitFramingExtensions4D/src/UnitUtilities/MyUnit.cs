using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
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
