using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The elements the user picks one by one, with the prompt shown, until Escape ends the picking; an
        /// element picked twice counts once.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message)
        {
            var picked = new List<Element>();
            while (true)
            {
                var element = PromptUserToSelectInModel(uiDoc, objectType, filter, message);
                if (element == null)
                    return picked;
                if (picked.All(x => x.Id != element.Id))
                    picked.Add(element);
            }
        }
    }
}
