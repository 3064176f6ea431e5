using System;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    public static class Validator
    {
        /// <summary>
        /// entirley validate a value of double or measurement2, positive without throwing an error
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="doc"></param>
        /// <returns>
        /// If there is an specific error message, it will be returned. If no errors 
        /// occurred, returns null.
        /// </returns>
        public static string ValidateDoubleValuePossitive(Document doc, RuleParameterExtended rp)
        {
            string errorMessage = null;

            try
            {
                ValidateDoubleValuePossitive(doc, rp, out errorMessage);
            }
            catch
            {

            }

            return errorMessage;
        }

        /// <summary>
        /// entirley validate a value of double or measurement2 without throwing an error
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="doc"></param>
        /// <returns>
        /// If there is an specific error message, it will be returned. If no errors 
        /// occurred, returns null.
        /// </returns>
        public static string ValidateDouble(Document doc, RuleParameterExtended rp)
        {
            string errorMessage = null;

            try
            {
                ValidateDouble(doc, rp, out errorMessage);
            }
            catch
            {

            }

            return errorMessage;
        }

        /// <summary>
        /// Validate a value of double or measurement2 without throwing an error
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="doc"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        private static double ValidateDoubleValuePossitive(Document doc, RuleParameterExtended rp, out string error)
        {
            error = null;

            var defForError = -9.912399E+06;

            var currentValue = rp.GetValueDoubleFromDoubleForValidation(doc, defForError);

            if (currentValue.IsDoublesEqual(defForError))
            {
                error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
            }

            // check if value is possitive
            else if (currentValue < 0)
            {
                error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
            }

            return currentValue;
        }

        /// <summary>
        /// Validate a value of double or measurement2 without throwing an error
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="doc"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        private static double ValidateDouble(Document doc, RuleParameterExtended rp, out string error)
        {
            error = null;

            var defForError = -9.912399E+06;

            var currentValue = rp.GetValueDoubleFromDoubleForValidation(doc, defForError);

            if (currentValue.IsDoublesEqual(defForError))
            {
                error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
            }

            return currentValue;
        }

        /// <summary>
        /// entirley validate a value of  measurement2 in fractional format without throwing an error
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="doc"></param>
        /// <returns>
        /// If there is an specific error message, it will be returned. If no errors 
        /// occurred, returns null.
        /// </returns>
        public static string ValidateAngle(Document doc, RuleParameterExtended rp)
        {
            string errorMessage = null;

            try
            {
                double defForError = -9.912399E+06;

                double currentValue = rp.GetAngleValueDoubleFromDoubleOfFractional(doc, defForError);

                if (currentValue.IsDoublesEqual(defForError))
                {
                    errorMessage = Ac.Mui.Localization.GetString("messageEnterNumericValue");
                }

                else if (currentValue < 0)
                {
                    errorMessage = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                }

                if (currentValue.IsMoreOrEqual(Math.PI / 2))
                {
                    errorMessage =
                        Ac.Mui.Localization.GetString(
                            "messageValueMustBeBetween0And90Degree");
                }
            }
            catch
            {

            }

            return errorMessage;
        }
    }
}
