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
    }
}
