using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>
        /// The element types of the class in the document.
        /// </summary>
        public static List<Element> GetElementTypesOfClass(this Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).Where(e => e is ElementType).ToList();
        }
    }
}
