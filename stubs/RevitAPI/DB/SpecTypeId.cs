// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The specs (kinds of value) that the project names.</summary>
    public static partial class SpecTypeId
    {
        public static ForgeTypeId Angle { get; } = new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId HvacVelocity { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:velocity-2.0.0");

        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static class Reference
        {
            public static ForgeTypeId Image { get; } = new ForgeTypeId("autodesk.spec:reference.image-1.0.0");
        }
    }
}
