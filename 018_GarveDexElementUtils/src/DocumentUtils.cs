using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class DocumentUtils
    {
        /// <summary>
        /// Deletes the element from its document; nothing where there is no element.
        /// </summary>
        public static void DeleteElement(this Element element)
        {
            element?.Document.Delete(element.Id);
        }

        public static void DeleteElements<T>(IEnumerable<T> elements, Document doc) where T : Element
        {
            doc.Delete(elements.Select(e => e.Id).ToList());
        }

        public static void Delete<T>(IEnumerable<T> elements, Document doc) where T : Element
        {
            DeleteElements(elements, doc);
        }

        /// <summary>
        /// The section views (not templates) whose crop box an assembly view can take, by title.
        /// </summary>
        public static List<View> GetViewsForCropSettings(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<View>()
                .Where(v => !v.IsTemplate && v.CropBox != null)
                .OrderBy(v => v.Title)
                .ToList();
        }

        /// <summary>
        /// Whether the two are one document: the same object, or the same saved file.
        /// </summary>
        public static bool IsDocumentsEqual(this Document doc, Document other)
        {
            return ReferenceEquals(doc, other) || (doc != null && other != null && !string.IsNullOrEmpty(doc.PathName) && doc.PathName == other.PathName);
        }

        /// <summary>
        /// The viewport types of the document (the types of the "Viewport" system family).
        /// </summary>
        public static List<Element> GetViewPortTypes(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ElementType)).Cast<ElementType>()
                .Where(t => t.FamilyName == "Viewport")
                .Cast<Element>()
                .ToList();
        }

        /// <summary>
        /// The title block types of the document.
        /// </summary>
        public static List<FamilySymbol> GetTitleBlocksFamilySymbols(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_TitleBlocks)
                .Cast<FamilySymbol>()
                .ToList();
        }

        /// <summary>
        /// Deletes the element of the unique id, where the document holds it.
        /// </summary>
        public static void DeleteElement(this Document doc, string uniqueId)
        {
            if (!string.IsNullOrEmpty(uniqueId))
            {
                doc.DeleteElements(new[] { uniqueId });
            }
        }

        /// <summary>
        /// Deletes the elements of the ids in one call.
        /// </summary>
        public static void DeleteElements(this List<ElementId> ids, Document doc)
        {
            doc.Delete(ids);
        }

        /// <summary>
        /// Deletes the elements of the unique ids that the document holds.
        /// </summary>
        public static void DeleteElements(this Document doc, IEnumerable<string> uniqueIds)
        {
            doc.Delete(uniqueIds.Select(doc.GetElement).Where(e => e != null).Select(e => e.Id).ToList());
        }

        /// <summary>
        /// The unit system the document shows values in; metric when there is no document.
        /// </summary>
        public static DisplayUnit GetDocumentDisplayUnits(this Document doc)
        {
            return doc?.DisplayUnitSystem ?? DisplayUnit.METRIC;
        }
    }
}
