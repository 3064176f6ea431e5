using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter
{
    /// <summary>
    /// Allows the assemblies that carry none of this tool's data: those made elsewhere, which can become smart assemblies.
    /// </summary>
    public class NotZaltezaAssemblySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is AssemblyInstance && !AssemblyInfo.HasExtendedData(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
