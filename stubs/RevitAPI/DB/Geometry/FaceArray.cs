// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The faces of a solid.</summary>
    public partial class FaceArray : GeometryArray<Face>
    {
    }
}
