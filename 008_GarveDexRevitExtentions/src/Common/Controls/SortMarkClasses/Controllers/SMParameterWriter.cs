/*
 * Writes a numbering-table value to the parameter that an SMParameter resolves to on an element.
 * It returns ParameterNotFound when there is no parameter, and SetFailed when the parameter is
 * read-only, has an unsupported storage type, is rejected by Set, or cannot be converted.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// SortMarkElements treats any result other than Set as a failure and reports it with the
    /// element.
    /// </summary>
    public enum RenumberSetParameterResult
    {
        Set,
        ParameterNotFound,
        SetFailed,
        FormatIncorrect,
        NotSuccessSet,
    }

    /// <summary>
    /// Writes a value of the numbering table to an element's parameter; no value clears it.
    /// </summary>
    public static class SMParameterWriter
    {
        public static RenumberSetParameterResult SetParameterValueFromDBValue(Element element, SMParameter parameter, object value = null)
        {
            // A null SMParameter also gives ParameterNotFound.
            var revitParameter = parameter?.Find(element);
            if (revitParameter == null)
            {
                return RenumberSetParameterResult.ParameterNotFound;
            }
            if (revitParameter.IsReadOnly)
            {
                return RenumberSetParameterResult.SetFailed;
            }
            bool empty = value == null || value is DBNull;
            bool set;
            try
            {
                switch (revitParameter.StorageType)
                {
                    case StorageType.String:
                        // Invariant text, so 2.5 is written as "2.5"; an empty value writes "".
                        set = revitParameter.Set(empty ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
                        break;
                    case StorageType.Integer:
                        // Convert.ToInt32 rounds half to even, so 2.5 becomes 2; non-numeric text
                        // throws FormatException, which is caught below.
                        set = revitParameter.Set(empty ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture));
                        break;
                    case StorageType.Double:
                        // Empty values write 0.0; an ElementId storage type falls to default and
                        // is not written.
                        set = revitParameter.Set(empty ? 0.0 : Convert.ToDouble(value, CultureInfo.InvariantCulture));
                        break;
                    default:
                        set = false;
                        break;
                }
            }
            catch (FormatException)
            {
                set = false;
            }
            return set ? RenumberSetParameterResult.Set : RenumberSetParameterResult.SetFailed;
        }
    }
}
