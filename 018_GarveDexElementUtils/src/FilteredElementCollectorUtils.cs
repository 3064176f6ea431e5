using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    public static partial class FilteredElementCollectorUtils
    {
        /// <summary>
        /// The elements whose boxes meet the element's box; the element itself left out when <paramref name="excludeElement"/>.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(Element element, bool excludeElement)
        {
            var collector = new FilteredElementCollector(element.Document)
                .WherePasses(new BoundingBoxIntersectsFilter(element.get_BoundingBox(null).GetOutline()));
            return excludeElement ? collector.Excluding(new List<ElementId> { element.Id }) : collector;
        }
    }
}
