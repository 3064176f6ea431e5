using Autodesk.Revit.DB;
using System.Globalization;

namespace GarveDex.Revit.UnitUtilities
{
    public static class MyUnit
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

        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, ForgeTypeId specTypeId)
        {
            var display = UnitUtils.ConvertFromInternalUnits(value, doc.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId());
            return System.Math.Round(display, 4).ToString(CultureInfo.CurrentCulture);
        }

        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document doc, bool forEditing = false)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, SpecTypeId.Length);
        }

        public static string ConvertAngleFromApiToVisibleStringValue(double value, Document doc)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, SpecTypeId.Angle);
        }

        public static double ConvertLengthToApiFromVisibleStringValue(string text, Document doc, out bool valid)
        {
            return ConvertToApiFromVisibleStringValue(text, doc, SpecTypeId.Length, out valid);
        }

        /// <summary>Text that is no number gives 0.</summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string text, Document doc)
        {
            return ConvertToApiFromVisibleStringValue(text, doc, SpecTypeId.Length, out _);
        }

        public static double ConvertAngleToApiFromVisibleStringValue(string text, Document doc, out bool valid)
        {
            return ConvertToApiFromVisibleStringValue(text, doc, SpecTypeId.Angle, out valid);
        }

        /// <summary>
        /// The number in the text, in the document's display unit of the spec, in internal units; a unit symbol after
        /// the number is ignored. valid is false, and the result 0, when the text holds no number.
        /// </summary>
        private static double ConvertToApiFromVisibleStringValue(string text, Document doc, ForgeTypeId specTypeId, out bool valid)
        {
            var number = (text ?? string.Empty).Trim().TrimEnd('m', '"', '°', ' ');
            valid = double.TryParse(number, NumberStyles.Float, CultureInfo.CurrentCulture, out var display)
                    || double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out display);
            if (!valid)
                return 0;
            return UnitUtils.ConvertToInternalUnits(display, doc.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId());
        }

        /// <summary>
        /// A length in millimetres (as CNC stock files give them) in internal units.
        /// </summary>
        public static double ConvertToInternalUnitsMillimeters(double millimeters)
        {
            return UnitUtils.ConvertToInternalUnits(millimeters, UnitTypeId.Millimeters);
        }

        public static double ConvertFromInternalUnitsToMillimeters(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters);
        }

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unit)
        {
            return UnitUtils.ConvertFromInternalUnits(value, unit);
        }

        /// <summary>
        /// A length in internal units (feet) in the given unit.
        /// </summary>
        public static double CovertFromAPI(ForgeTypeId unit, double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, unit);
        }
    }
}
