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
        /// Leaves nothing selected in the document.
        /// </summary>
        public static void ClearSelection(this UIDocument uiDoc)
        {
            uiDoc.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// The selected family instances that pass the filter; where none are selected, the one the user picks.
        /// </summary>
        public static List<FamilyInstance> GetSelectedFamilyInstancesOrPrompt(UIDocument uiDoc, ISelectionFilter filter, string message)
        {
            return GetSelectedElementsOrPrompt(uiDoc, filter, message).OfType<FamilyInstance>().ToList();
        }

        /// <summary>
        /// The element the user picks and the point picked on it; null when the pick is cancelled.
        /// <paramref name="clearSelection"/> leaves nothing selected before the pick.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message, out XYZ pickedPoint, bool clearSelection)
        {
            pickedPoint = null;
            if (clearSelection)
            {
                uiDoc.ClearSelection();
            }

            try
            {
                var reference = uiDoc.Selection.PickObject(objectType, filter, message);
                pickedPoint = reference?.GlobalPoint;
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Selects the elements in the document; showElements also shows them in the view.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uiDoc, IEnumerable<Element> elements, bool showElements = false)
        {
            SelectElements(uiDoc, elements, showElements);
        }
    }
}
