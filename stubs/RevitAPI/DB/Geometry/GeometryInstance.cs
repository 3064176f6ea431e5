// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The geometry of a family symbol placed by a transform.</summary>
    public partial class GeometryInstance : GeometryObject
    {
        public Transform Transform { get; internal set; } = Transform.Identity;
    }
}
