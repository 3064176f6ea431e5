using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ViewUtils
    {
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
    }
}
