// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The units that the project names.</summary>
    public static partial class UnitTypeId
    {
        public static ForgeTypeId Degrees { get; } = new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
    }
}
