using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// Selects the elements; showElements also shows them in the view.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, IEnumerable<Element> elements, bool showElements)
        {
            var ids = elements.Select(e => e.Id).ToList();
            uiDoc.Selection.SetElementIds(ids);
            if (showElements && ids.Count > 0)
            {
                uiDoc.ShowElements(ids);
            }
        }
    }
}
