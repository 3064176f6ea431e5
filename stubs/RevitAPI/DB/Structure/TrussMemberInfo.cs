// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>What a member is in its truss.</summary>
    public partial class TrussMemberInfo
    {
        public TrussMemberType memberTypeKey;
    }
}
