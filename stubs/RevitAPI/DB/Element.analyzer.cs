// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>The stand-in's views hide no element.</summary>
        public bool IsHidden(View view) => false;
    }
}
