using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// The selected elements that pass the filter; where none are selected, the one the user picks with the
        /// prompt shown (none when the pick is cancelled).
        /// </summary>
        public static List<Element> GetSelectedElementsOrPrompt(UIDocument uiDoc, ISelectionFilter filter, string message)
        {
            var selected = GetElementsFromSelection(uiDoc, null, filter);
            if (selected.Count > 0)
            {
                return selected;
            }

            var picked = PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message);
            return picked == null ? new List<Element>() : new List<Element> { picked };
        }
    }
}
