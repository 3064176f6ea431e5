// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Stand-in: how a document shows lengths, millimetres in a metric document, inches in an imperial one;
    /// angles in degrees.</summary>
    public partial class Units
    {
        private readonly DisplayUnit _system;

        internal Units(DisplayUnit system) { _system = system; }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId)
        {
            if (specTypeId == SpecTypeId.Angle)
                return new FormatOptions(UnitTypeId.Degrees);
            if (specTypeId != SpecTypeId.Length)
                throw new ArgumentException("The stand-in's units hold lengths and angles only.");
            return new FormatOptions(_system == DisplayUnit.METRIC ? UnitTypeId.Millimeters : UnitTypeId.Inches);
        }
    }
}
