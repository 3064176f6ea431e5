// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class ViewPlan : View
    {
        public ViewPlan() { ViewType = ViewType.FloorPlan; }

        /// <summary>A plan of the level, looking down from its elevation.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var frame = Transform.CreateTranslation(new XYZ(0, 0, (document.GetElement(levelId) as Level)?.Elevation ?? 0));
            var view = Create(document, new ViewPlan(), ViewType.FloorPlan, viewFamilyTypeId, frame, null, "Floor Plan");
            view.LevelId = levelId;
            return view;
        }
    }
}
