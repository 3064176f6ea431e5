using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    public static partial class ElementInfoUtils
    {
        /// <summary>The volume of the element's solids.</summary>
        public static double GetVolume(this Element element) => SolidUtilities.GetSolids(element, false).Sum(s => s.Volume);

        /// <summary>The material of the face, or null where it has none.</summary>
        public static Material GetFaceMaterial(Document document, Face face) => document.GetElement(face.MaterialElementId) as Material;

        /// <summary>The document's elements (not types) of the categories.</summary>
        public static List<Element> GetElementsOfCategory(this Document document, ICollection<BuiltInCategory> categories) =>
            new FilteredElementCollector(document).WherePasses(new ElementMulticategoryFilter(categories)).WhereElementIsNotElementType().ToElements().ToList();
    }
}
