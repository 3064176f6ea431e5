// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>The view's type and name, as the project browser shows them ("DetailSection: Detail Section A 1").</summary>
        public string Title => ViewType + ": " + Name;
    }
}
