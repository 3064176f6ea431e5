using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// The elements selected in the document.
        /// </summary>
        public static IList<Element> GetSelectionElements(this UIDocument uiDoc)
        {
            return uiDoc.Selection.GetElementIds().Select(id => uiDoc.Document.GetElement(id)).ToList();
        }
    }
}
