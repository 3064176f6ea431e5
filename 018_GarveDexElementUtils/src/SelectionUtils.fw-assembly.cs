using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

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
    }
}
