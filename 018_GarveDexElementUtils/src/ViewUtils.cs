using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static class ViewUtils
    {
        /// <summary>
        /// Shows again what the view hides or isolates for the while.
        /// </summary>
        public static void DisableTemporaryHideIsolate(View view)
        {
            if (view.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate))
                view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
        }

        /// <summary>
        /// The view projects in parallel: any but a perspective 3D view.
        /// </summary>
        public static bool IsOrthographic(View view)
        {
            return view != null && !(view is View3D view3D && view3D.IsPerspective);
        }

        /// <summary>
        /// Hides the element in the view, or shows it again.
        /// </summary>
        public static void HideUnHideElement(this View view, Element element, bool hide)
        {
            var ids = new List<ElementId> { element.Id };
            if (hide)
                view.HideElements(ids);
            else
                view.UnhideElements(ids);
        }

        /// <summary>
        /// Hides the elements in the view.
        /// </summary>
        public static void HideElements(this View view, List<Element> elements)
        {
            view.HideElements(elements.Select(e => e.Id).ToList());
        }

        /// <summary>
        /// The element that stands for the view in the model (its viewer, of its name), else the view itself: moving
        /// or turning it moves the view.
        /// </summary>
        public static Element GetViewer(this View view)
        {
            return new FilteredElementCollector(view.Document).OfCategory(BuiltInCategory.OST_Viewers).FirstOrDefault(e => e.Name == view.Name) ?? view;
        }

        /// <summary>
        /// The view's frame: its origin, and its right, up and view directions as X, Y and Z.
        /// </summary>
        public static Transform GetTransform(this View view)
        {
            var transform = Transform.Identity;
            transform.Origin = view.Origin;
            transform.BasisX = view.RightDirection;
            transform.BasisY = view.UpDirection;
            transform.BasisZ = view.ViewDirection;
            return transform;
        }

        /// <summary>
        /// The view templates of the document.
        /// </summary>
        public static List<View> GetViewTemplatesInDocument(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate).ToList();
        }

        /// <summary>
        /// The view templates of the document that are floor plans.
        /// </summary>
        public static List<View> GetViewFloorPlanTemplatesInDocument(Document doc)
        {
            return GetViewTemplatesInDocument(doc).Where(v => v.ViewType == ViewType.FloorPlan).ToList();
        }

        /// <summary>
        /// Selects the elements in their document and shows them in its active view.
        /// </summary>
        public static void ShowAndSelectElements(List<Element> elements)
        {
            if (elements == null || elements.Count == 0)
            {
                return;
            }
            SelectionUtils.SelectElements(new UIDocument(elements[0].Document), elements, true);
        }
    }
}
