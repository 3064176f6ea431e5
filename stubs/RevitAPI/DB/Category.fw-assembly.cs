// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Category
    {
        /// <summary>Stand-in: the tag categories are the built-in categories named "...Tags".</summary>
        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags");
    }
}
