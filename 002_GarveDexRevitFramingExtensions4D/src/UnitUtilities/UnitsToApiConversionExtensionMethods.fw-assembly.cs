namespace GarveDex.Revit.UnitUtilities
{
    public static partial class UnitsToApiConversionExtensionMethods
    {
        /// <summary>
        /// A length in millimetres in the API's internal units.
        /// </summary>
        public static double DUT_MILLIMETERS_ToApi(this double value)
        {
            return MyUnit.ConvertToInternalUnitsMillimeters(value);
        }
    }
}
