using System.Globalization;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    /// <summary>
    /// Values as the settings forms show and take them: in the unit the document displays for their spec (millimetres or
    /// inches for a length, degrees for an angle), as text in the current culture.
    /// </summary>
    public static partial class MyUnit
    {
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
    }
}
