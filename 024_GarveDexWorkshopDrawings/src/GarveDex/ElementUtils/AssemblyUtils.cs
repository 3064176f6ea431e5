using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The elements the assembly is made of.
        /// </summary>
        public static List<Element> GetAllAssemblyElements(this AssemblyInstance assembly)
        {
            return assembly.GetMemberIds().Select(assembly.Document.GetElement).Where(e => e != null).ToList();
        }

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

        /// <summary>The assembly of the element: the one a view belongs to, or the one an element is a member of; null for none.</summary>
        public static AssemblyInstance GetAssemblyFromElement(Element element)
        {
            ElementId assemblyId = element is View view ? view.AssociatedAssemblyInstanceId : element?.AssemblyInstanceId;
            return assemblyId == null ? null : element.Document.GetElement(assemblyId) as AssemblyInstance;
        }

        /// <summary>The member of the assembly with the largest volume, and all its members; null where it has none.</summary>
        public static Element GetMainElementOfAssembly(this AssemblyInstance assembly, out List<Element> elements)
        {
            elements = assembly.GetAllAssemblyElements();
            return elements.OrderByDescending(e => e.GetVolume()).FirstOrDefault();
        }

        /// <summary>The member of the assembly with the largest volume, or null.</summary>
        public static Element GetMainElementOfAssembly(AssemblyInstance assembly) => assembly.GetMainElementOfAssembly(out _);
    }
}
