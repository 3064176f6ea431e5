using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Views and parts of the framing tool's assemblies.
    /// </summary>
    public static partial class FrameAssemblyUtilities
    {
        /// <summary>
        /// The schedule of the assembly's frame host (wall, floor or roof, by the running tool) that the view
        /// configuration asks for.
        /// </summary>
        public static View CreateSingleSchedule(Document doc, ElementId assemblyId, AssemblyViewConfigItem config)
        {
            return AssemblyViewUtils.CreateSingleCategorySchedule(doc, assemblyId, Category.GetCategory(doc, GLOBAL_STATE.GetBuiltinCategoryOfTool()).Id);
        }
    }
}
