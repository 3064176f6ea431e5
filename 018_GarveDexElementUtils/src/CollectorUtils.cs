using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.ElementUtils
{
    public static class CollectorUtils
    {
        /// <summary>
        /// The element types of the class in the document.
        /// </summary>
        public static List<Element> GetElementTypesOfClass(this Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).Where(e => e is ElementType).ToList();
        }

        /// <summary>
        /// A 3D view of the document; templates left out when asked.
        /// </summary>
        public static View GetView3D(Document doc, bool withoutTemplates)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().FirstOrDefault(v => !withoutTemplates || !v.IsTemplate);
        }

        /// <summary>
        /// The views of the assembly (its sheets, sections, 3D views and schedules).
        /// </summary>
        public static List<View> GetAllAssemblyViews(AssemblyInstance assembly)
        {
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.AssociatedAssemblyInstanceId == assembly.Id)
                .ToList();
        }

        /// <summary>
        /// The viewers (section and elevation marks) of other views that the view shows.
        /// </summary>
        public static List<Element> GetViewsBelongingToView(View view)
        {
            return new FilteredElementCollector(view.Document, view.Id).OfCategory(BuiltInCategory.OST_Viewers)
                .Where(e => e.Name != view.Name)
                .ToList();
        }

        /// <summary>
        /// The element of the id's value, null where the document has none.
        /// </summary>
        public static Element GetElement(this Document doc, long id)
        {
            return GetElement(doc, new ElementId(id));
        }

        /// <summary>
        /// The elements of the class that hold data of the extensible storage schema (none where the schema is not
        /// registered in the session).
        /// </summary>
        public static List<T> GetElementsWithSchema<T>(Document doc, Guid schemaGuid) where T : Element
        {
            var schema = Schema.Lookup(schemaGuid);
            return schema == null
                ? new List<T>()
                : new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().Where(e => e.GetEntity(schema).IsValid()).ToList();
        }

        /// <summary>The element of the unique id that a setting stored; null where it was deleted.</summary>
        public static Element GetElement(Document doc, string uniqueId)
        {
            return doc.GetElement(uniqueId);
        }

        /// <summary>
        /// The element types of class T in the document.
        /// </summary>
        public static List<T> GetElementTypes<T>(this Document doc) where T : ElementType
        {
            return new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();
        }

        public static Element GetElement(Document doc, ElementId id)
        {
            return doc.GetElement(id);
        }

        /// <summary>The materials of the element's geometry.</summary>
        public static List<Material> GetMaterials(Element element) =>
            element.GetMaterialIds(false).Select(element.Document.GetElement).OfType<Material>().ToList();
    }
}
