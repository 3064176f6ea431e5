using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance
{
    /// <summary>
    /// An assembly made of the frames of several hosts.
    /// </summary>
    public class MultiHostAssemblyInstanceInfo
    {
        public AssemblyInstance Assembly { get; set; }
    }
}
