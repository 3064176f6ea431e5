using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    public static partial class UnitsToApiConversionExtensionMethods
    {
        public static double Document_Angle_DUT_ToApi(this double value, Document doc)
        {
            return UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId());
        }
    }
}
