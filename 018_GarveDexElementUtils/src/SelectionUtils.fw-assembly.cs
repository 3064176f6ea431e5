using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// Selects the elements in the document (SelectElements); showElements also shows them in the view.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uiDoc, List<Element> elements, bool showElements)
        {
            SelectElements(uiDoc, elements, showElements);
        }

        /// <summary>
        /// The selected elements that pass the filter.
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter)
        {
            return GetElementsFromSelection(uiDoc, null, filter);
        }
    }
}
