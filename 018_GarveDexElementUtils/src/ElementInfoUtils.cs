using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    public static partial class ElementInfoUtils
    {
        /// <summary>
        /// The element's type, looked up in <paramref name="doc"/> where given, else in the element's document.
        /// </summary>
        public static Element GetObjectTypeAsElement(Element element, Document doc)
        {
            return (doc ?? element.Document).GetElement(element.GetTypeId());
        }

        /// <summary>
        /// The volume of the element's solids.
        /// </summary>
        public static double GetElementVolume(this Element element)
        {
            return SolidUtilities.GetSolids(element, false).Sum(s => s.Volume);
        }

        /// <summary>
        /// The family instances among the elements.
        /// </summary>
        public static List<FamilyInstance> ConvertToList(this List<Element> elements)
        {
            return elements.OfType<FamilyInstance>().ToList();
        }
    }
}
