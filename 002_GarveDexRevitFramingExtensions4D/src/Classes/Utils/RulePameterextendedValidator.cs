/*
 * Checks a RuleParameterExtended entry as a non-negative length. It returns the converted value
 * and sets a localized error when the entry is not numeric or is negative.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Utilities;
using Ac.Mui;
using Autodesk.Revit.DB;
namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public static class RulePameterextendedValidator
    {
        public static double ValidateDouble(this RuleParameterExtended rp, Document doc, out string error)
        {
            error = null;
            double result = -9912399.0;
            // The same value is passed in as the default and then compared with the result;
            // getting it back unchanged is treated as a non-numeric entry. The value is returned
            // even when error is set, so callers must test error first.
            double lenghtValueInternal = rp.GetLenghtValueDoubleFromDoubleOfFractional(doc, result);
            if (DoubleUtilities.IsDoublesEqual(lenghtValueInternal, result))
            {
                error = Localization.GetString("messageEnterNumericValue");
            }
            else if (lenghtValueInternal < 0.0)
            {
                error = Localization.GetString("messageEnterPossitiveNumericValue");
            }
            return lenghtValueInternal;
        }
    }
}
