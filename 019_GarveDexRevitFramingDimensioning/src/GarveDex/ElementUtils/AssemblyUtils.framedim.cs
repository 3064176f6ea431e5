using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class AssemblyUtils
    {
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
