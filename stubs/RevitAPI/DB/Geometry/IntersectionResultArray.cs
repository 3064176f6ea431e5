// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The results of a curve intersection.</summary>
    public partial class IntersectionResultArray : GeometryArray<IntersectionResult>
    {
    }
}
