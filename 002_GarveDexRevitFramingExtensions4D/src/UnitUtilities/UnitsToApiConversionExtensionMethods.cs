using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    /// <summary>
    /// Values in the units the document displays to the API's internal units.
    /// </summary>
    public static class UnitsToApiConversionExtensionMethods
    {
        public static double Document_Length_DUT_ToApi(this double value, Document doc)
        {
            return UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
        }

        /// <summary>
        /// A length in millimetres in the API's internal units.
        /// </summary>
        public static double DUT_MILLIMETERS_ToApi(this double value)
        {
            return MyUnit.ConvertToInternalUnitsMillimeters(value);
        }
    }
}
