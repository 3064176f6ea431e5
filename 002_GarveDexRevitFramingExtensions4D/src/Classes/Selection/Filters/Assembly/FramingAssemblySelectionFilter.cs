/*
 * Selection filter that passes assembly instances whose Get() is non-null. Where the flag is set,
 * it also passes elements that belong to such an assembly. References always pass.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
    /// <summary>
    /// Allows the assemblies the framing tool made and, where allowAssemblyNestedElements is set, their members.
    /// </summary>
    public class FramingAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _allowAssemblyNestedElements;

        public FramingAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            if (elem is AssemblyInstance assembly)
            {
                // An assembly is decided by this check alone; the nested-elements flag has no
                // effect on it.
                return assembly.Get() != null;
            }
            // A member passes only if the flag is set, it has an assembly id, and the assembly
            // found by that id also passes the same Get() test.
            return _allowAssemblyNestedElements && elem != null && elem.AssemblyInstanceId != ElementId.InvalidElementId
                   && CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) is AssemblyInstance host && host.Get() != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
