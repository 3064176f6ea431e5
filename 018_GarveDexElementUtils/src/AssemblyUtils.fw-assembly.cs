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
    }
}
