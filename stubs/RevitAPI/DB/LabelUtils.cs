// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public static partial class LabelUtils
    {
        /// <summary>The user-visible name of a built-in category, as the stand-in's categories are named.</summary>
        public static string GetLabelFor(BuiltInCategory category) => new Category(category).Name;
    }
}
