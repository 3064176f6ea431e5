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
