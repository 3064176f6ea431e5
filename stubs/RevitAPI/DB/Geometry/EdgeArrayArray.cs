// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The edge loops of a face.</summary>
    public partial class EdgeArrayArray : GeometryArray<EdgeArray>
    {
    }
}
