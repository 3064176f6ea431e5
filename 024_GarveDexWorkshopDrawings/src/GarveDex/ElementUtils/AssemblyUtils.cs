using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class AssemblyUtils
    {
        /// <summary>
        /// The elements the assembly is made of.
        /// </summary>
        public static List<Element> GetAllAssemblyElements(this AssemblyInstance assembly)
        {
            return assembly.GetMemberIds().Select(assembly.Document.GetElement).Where(e => e != null).ToList();
        }
    }
}
