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
        /// The selected elements of the categories given (all where none are) that pass the filter (all where none is).
        /// </summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDoc, List<long> categoryIds, ISelectionFilter filter)
        {
            return uiDoc.GetSelectionElements()
                .Where(e => e != null)
                .Where(e => categoryIds == null || categoryIds.Count == 0 || (e.Category != null && categoryIds.Contains(e.Category.Id.Value)))
                .Where(e => filter == null || filter.AllowElement(e))
                .ToList();
        }

        /// <summary>
        /// The element the user picks, with the prompt shown; null when the pick is cancelled.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message)
        {
            try
            {
                var reference = uiDoc.Selection.PickObject(objectType, filter, message);
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }
    }
}
