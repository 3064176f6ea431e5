// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The edges of a face loop or of a solid.</summary>
    public partial class EdgeArray : GeometryArray<Edge>
    {
    }
}
