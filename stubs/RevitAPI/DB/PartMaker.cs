// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The element that made parts (by division or merge).</summary>
    public partial class PartMaker : Element
    {
    }
}
