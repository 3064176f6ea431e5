using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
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
