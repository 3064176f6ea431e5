// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The specs (kinds of value) that the project names.</summary>
    public static partial class SpecTypeId
    {
        public static ForgeTypeId Angle { get; } = new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId HvacVelocity { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:velocity-2.0.0");
        public static ForgeTypeId String { get; } = new ForgeTypeId("autodesk.spec:string-2.0.0");
        public static ForgeTypeId Reference { get; } = new ForgeTypeId("autodesk.spec:reference-2.0.0");
        public static ForgeTypeId Boolean { get; } = new ForgeTypeId("autodesk.spec:bool-1.0.0");
    }
}
