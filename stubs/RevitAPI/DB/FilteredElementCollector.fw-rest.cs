// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class FilteredElementCollector
    {
        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => Equals(e.Category?.Id, categoryId));
    }
}
