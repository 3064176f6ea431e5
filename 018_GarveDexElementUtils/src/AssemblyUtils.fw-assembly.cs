using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class AssemblyUtils
    {
        /// <summary>
        /// The sheets of the assembly, by sheet number.
        /// </summary>
        public static List<ViewSheet> GetAssemblySheets(this AssemblyInstance assembly)
        {
            return CollectorUtils.GetAllAssemblyViews(assembly).OfType<ViewSheet>().OrderBy(s => s.SheetNumber).ToList();
        }

        /// <summary>
        /// The elements the assembly is made of.
        /// </summary>
        public static List<Element> GetMembers(AssemblyInstance assembly)
        {
            return assembly.GetAllAssemblyElements();
        }

        /// <summary>
        /// The ids of the assemblies that the document still holds, each once.
        /// </summary>
        public static List<ElementId> GetUniqeAssemblies(Document doc, List<ElementId> assemblyIds)
        {
            return assemblyIds.Distinct().Where(id => doc.GetElement(id) is AssemblyInstance).ToList();
        }

        /// <summary>
        /// The assemblies that get views: the first of each assembly type (the others of a type share its views).
        /// </summary>
        public static List<ElementId> GetCreatedAssembliesForViews(List<AssemblyInstance> assemblies)
        {
            return assemblies.Where(a => a.Document.GetElement(a.Id) is AssemblyInstance).GroupBy(a => a.AssemblyTypeName).Select(g => g.First().Id).ToList();
        }

        /// <summary>
        /// Whether another assembly of the document is of the assembly's type.
        /// </summary>
        public static bool HasMoreThanOneAssemblyInstance(this AssemblyInstance assembly)
        {
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                .Any(a => a.Id != assembly.Id && a.AssemblyTypeName == assembly.AssemblyTypeName);
        }
    }
}
