// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>What Element.get_Geometry returns: references, detail level, hidden objects.</summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
        public View View { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }
    }
}
