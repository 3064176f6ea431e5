/*
 * Two values, Frame and Opening; Frame is the default, zero.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum ApplyFramingConfigurationSource
    {
        Frame,
        Opening,
    }
}
