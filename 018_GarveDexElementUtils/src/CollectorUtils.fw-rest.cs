using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>
        /// The element types of class T in the document.
        /// </summary>
        public static List<T> GetElementTypes<T>(this Document doc) where T : ElementType
        {
            return new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();
        }
    }
}
