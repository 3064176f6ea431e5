using Autodesk.Revit.DB;

namespace GarveDex.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
        /// <summary>
        /// A length in millimetres (as CNC stock files give them) in internal units.
        /// </summary>
        public static double ConvertToInternalUnitsMillimeters(double millimeters)
        {
            return UnitUtils.ConvertToInternalUnits(millimeters, UnitTypeId.Millimeters);
        }
    }
}
