using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// The selected elements that pass the filter; where none are selected, the ones the user picks (each
        /// highlighted as it is picked) with the prompt shown, none when the pick is cancelled.
        /// </summary>
        public static List<Element> GetPreSelectedOrSelectWithHighlighting(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message)
        {
            var selected = GetElementsFromSelection(uiDoc, null, filter);
            if (selected.Count > 0)
                return selected;
            try
            {
                return uiDoc.Selection.PickObjects(objectType, filter, message).Select(x => uiDoc.Document.GetElement(x)).Where(x => x != null).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Element>();
            }
        }
    }
}
