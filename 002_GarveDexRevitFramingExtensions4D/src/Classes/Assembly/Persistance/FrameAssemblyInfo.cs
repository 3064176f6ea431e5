using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance
{
    /// <summary>
    /// What the framing tool keeps on an assembly it made: the workshop configuration it was made with.
    /// </summary>
    public class FrameAssemblyInfo
    {
        public FrameAssemblyInfo()
        {
        }

        public FrameAssemblyInfo(GuidAndName assemblyConfiguration)
        {
            AssemblyConfiguration = assemblyConfiguration;
        }

        public GuidAndName AssemblyConfiguration { get; set; }
    }

    public static class FrameAssemblyInfoExtensions
    {
        public static void Perist(FrameAssemblyInfo info, Element assembly)
        {
            ExtendedDataPersistance.Persist(assembly, nameof(FrameAssemblyInfo), info);
        }

        /// <summary>
        /// The framing tool's data of the assembly, or null where the framing tool did not make it.
        /// </summary>
        public static FrameAssemblyInfo Get(this AssemblyInstance assembly)
        {
            return ExtendedDataPersistance.GetPersisted<FrameAssemblyInfo>(assembly, nameof(FrameAssemblyInfo));
        }
    }
}
