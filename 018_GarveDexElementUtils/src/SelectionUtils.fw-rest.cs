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

        /// <summary>
        /// The element the user picks, with the prompt shown; a cancelled pick gives null where nullOnCancel is set,
        /// and raises the cancellation otherwise.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message, bool nullOnCancel)
        {
            try
            {
                var reference = uiDoc.Selection.PickObject(objectType, filter, message);
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) when (nullOnCancel)
            {
                return null;
            }
        }
    }
}
