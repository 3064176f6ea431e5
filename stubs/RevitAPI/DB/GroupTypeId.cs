// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The parameter groups that the project names.</summary>
    public static partial class GroupTypeId
    {
        public static ForgeTypeId Construction { get; } = new ForgeTypeId("autodesk.parameter.group:construction-1.0.0");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Structural { get; } = new ForgeTypeId("autodesk.parameter.group:structural-1.0.0");
    }
}
