using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    public static class ElementInfoUtils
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

        /// <summary>
        /// Gives the element the type; the element is then read again from its document.
        /// </summary>
        public static void ChangeTypeId(ref Element element, ElementId typeId)
        {
            var id = element.ChangeTypeId(typeId);
            element = element.Document.GetElement(element.Id) ?? element.Document.GetElement(id) ?? element;
        }

        /// <summary>
        /// "Family: Type" of an element type, its family name read from the type's family name parameter.
        /// </summary>
        public static string GetFamilyAndTypeNameFromParameter(this ElementType type)
        {
            var familyName = type.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM)?.AsString() ?? type.FamilyName;
            return familyName + ": " + type.Name;
        }

        /// <summary>
        /// The instances that cope the instance.
        /// </summary>
        public static ElementSet GetCopings(FamilyInstance instance)
        {
            var copings = new ElementSet();
            foreach (var id in instance.GetCopingIds())
                copings.Insert(instance.Document.GetElement(id));
            return copings;
        }

        /// <summary>
        /// "Family: Type" of the element's type, followed by the element's id where <paramref name="withId"/>.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool withId = false)
        {
            var type = element.Document.GetElement(element.GetTypeId()) as ElementType;
            var name = type == null ? element.Name : type.FamilyName + ": " + type.Name;
            return withId ? name + " (" + element.Id + ")" : name;
        }

        /// <summary>The volume of the element's solids.</summary>
        public static double GetVolume(this Element element) => SolidUtilities.GetSolids(element, false).Sum(s => s.Volume);

        /// <summary>The material of the face, or null where it has none.</summary>
        public static Material GetFaceMaterial(Document document, Face face) => document.GetElement(face.MaterialElementId) as Material;

        /// <summary>The document's elements (not types) of the categories.</summary>
        public static List<Element> GetElementsOfCategory(this Document document, ICollection<BuiltInCategory> categories) =>
            new FilteredElementCollector(document).WherePasses(new ElementMulticategoryFilter(categories)).WhereElementIsNotElementType().ToElements().ToList();
    }
}
