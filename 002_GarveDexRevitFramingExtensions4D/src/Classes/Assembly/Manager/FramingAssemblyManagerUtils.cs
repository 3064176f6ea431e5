using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// The assemblies of an assembly type, and the one of them that owns the type's views.
    /// </summary>
    public static class FramingAssemblyManagerUtils
    {
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfType(Document doc, string assemblyTypeName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                .Where(x => x.AssemblyTypeName == assemblyTypeName).ToList();
        }

        /// <summary>
        /// The first of the assemblies that a view of the document belongs to; null where none has views.
        /// </summary>
        public static AssemblyInstance GetMainAssemblieByOwningViews(List<AssemblyInstance> assemblies)
        {
            if (assemblies.Count == 0)
            {
                return null;
            }

            var owners = new FilteredElementCollector(assemblies[0].Document).OfClass(typeof(View)).Cast<View>()
                .Select(x => x.AssociatedAssemblyInstanceId).ToList();
            return assemblies.FirstOrDefault(x => owners.Contains(x.Id));
        }
    }
}
