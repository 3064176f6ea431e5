using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class DocumentUtils
    {
        /// <summary>
        /// Deletes the elements of the unique ids that the document holds.
        /// </summary>
        public static void DeleteElements(this Document doc, IEnumerable<string> uniqueIds)
        {
            doc.Delete(uniqueIds.Select(doc.GetElement).Where(e => e != null).Select(e => e.Id).ToList());
        }
    }
}
