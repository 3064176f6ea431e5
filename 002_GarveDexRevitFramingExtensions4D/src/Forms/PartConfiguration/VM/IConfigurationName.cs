/*
 * Exposes a read-write configuration name.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public interface IConfigurationName
    {
        string ConfigurationName { get; set; }
    }
}
