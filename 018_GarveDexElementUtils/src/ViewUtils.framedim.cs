using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ViewUtils
    {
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
    }
}
