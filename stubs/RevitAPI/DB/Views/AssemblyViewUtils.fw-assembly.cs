// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public static partial class AssemblyViewUtils
    {
        /// <summary>A schedule of the assembly's members of the category.</summary>
        public static ViewSchedule CreateSingleCategorySchedule(Document document, ElementId assemblyInstanceId, ElementId scheduleCategoryId)
        {
            var view = Schedule(document, assemblyInstanceId, "Schedule");
            view.Definition.CategoryId = scheduleCategoryId;
            return view;
        }
    }
}
