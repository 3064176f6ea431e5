using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    /// <summary>
    /// Values from the API's internal units to the units the document displays.
    /// </summary>
    public static partial class UnitsFromApiConversionExtensionMethods
    {
        public static double Document_Length_DUT_FromApi(this double value, Document doc)
        {
            return UnitUtils.ConvertFromInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
        }
    }
}
