using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class DocumentUtils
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
    }
}
