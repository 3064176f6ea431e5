// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>Whether the view hides the element or its category.</summary>
        public bool IsHidden(View view) => view.Hides(this);
    }
}
