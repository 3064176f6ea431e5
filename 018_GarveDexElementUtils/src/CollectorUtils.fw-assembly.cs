using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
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
    }
}
