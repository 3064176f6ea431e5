// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Conversions between Revit's internal units (the foot, the radian) and the units the project names.</summary>
    public static partial class UnitUtils
    {
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * UnitsPerFoot(unitTypeId);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / UnitsPerFoot(unitTypeId);

        private static double UnitsPerFoot(ForgeTypeId unitTypeId) =>
            unitTypeId == UnitTypeId.Millimeters ? 304.8
            : unitTypeId == UnitTypeId.Inches ? 12.0
            : unitTypeId == UnitTypeId.Degrees ? 180.0 / Math.PI
            : throw new ArgumentException("The stand-in converts millimetres, inches and degrees only.");
    }
}
