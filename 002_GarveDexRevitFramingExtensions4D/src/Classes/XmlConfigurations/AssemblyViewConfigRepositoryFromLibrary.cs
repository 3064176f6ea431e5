/*
 * Creates an assembly view configuration repository for a library path and document, passing false
 * as the base constructor's third argument.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyViewConfigRepositoryFromLibrary : AssemblyViewConfigRepository
    {
        public AssemblyViewConfigRepositoryFromLibrary(Document doc, string path) : base(path, doc, false)
        {
        }


    }
}
