using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    /// <summary>
    /// Values in the units the document displays to the API's internal units.
    /// </summary>
    public static partial class UnitsToApiConversionExtensionMethods
    {
        public static double Document_Length_DUT_ToApi(this double value, Document doc)
        {
            return UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
        }
    }
}
