// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class ViewSection : View
    {
        public ViewSection() { ViewType = ViewType.Detail; }

        /// <summary>A detail view of the box: the box's transform is the view's frame, its extent the crop box.</summary>
        public static ViewSection CreateDetail(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            var view = Create(document, new ViewSection(), ViewType.Detail, viewFamilyTypeId, sectionBox.Transform,
                new BoundingBoxXYZ { Min = sectionBox.Min, Max = sectionBox.Max }, "Detail");
            view.CropBoxActive = true;
            return view;
        }

        /// <summary>A callout of the parent view: same frame, cropped to the rectangle of the two corner points.</summary>
        public static View CreateCallout(Document document, ElementId parentViewId, ElementId viewFamilyTypeId, XYZ point1, XYZ point2)
        {
            var parent = (View)document.GetElement(parentViewId);
            var box = BoxInFrame(parent.Frame, new[] { point1, point2 });
            var depth = parent.CropBox;
            box.Min = new XYZ(box.Min.X, box.Min.Y, depth?.Min.Z ?? 0);
            box.Max = new XYZ(box.Max.X, box.Max.Y, depth?.Max.Z ?? 0);
            var viewType = (document.GetElement(viewFamilyTypeId) as ViewFamilyType)?.ViewFamily == ViewFamily.Detail ? ViewType.Detail : parent.ViewType;
            View view = parent is ViewPlan ? new ViewPlan() : new ViewSection();
            view = Create(document, view, viewType, viewFamilyTypeId, parent.Frame, box, "Callout");
            view.CropBoxActive = true;
            return view;
        }
    }
}
