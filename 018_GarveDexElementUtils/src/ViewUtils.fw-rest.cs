using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static partial class ViewUtils
    {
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
