using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>What the configuration dialog tells its window when the configuration type or material changed.</summary>
    public interface IMultiConfigController
    {
        void RefreshControls(ConfigurationType ct, StructuralMaterialType mt);
    }
}
