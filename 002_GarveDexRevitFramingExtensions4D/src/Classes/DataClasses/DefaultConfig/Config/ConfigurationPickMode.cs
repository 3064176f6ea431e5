/*
 * Two values; ByFramingConfig, the first, is the default, zero.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum ConfigurationPickMode
    {
        ByFramingConfig,
        ByFrameLayerType,
    }
}
