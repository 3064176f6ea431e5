using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils
{
    public static class SelectionUtils
    {
        /// <summary>
        /// The elements selected in the document.
        /// </summary>
        public static IList<Element> GetSelectionElements(this UIDocument uiDoc)
        {
            return uiDoc.Selection.GetElementIds().Select(id => uiDoc.Document.GetElement(id)).ToList();
        }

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
