// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Base of every piece of geometry: curves, faces, edges, solids, meshes, points, instances.</summary>
    public abstract partial class GeometryObject
    {
    }
}
