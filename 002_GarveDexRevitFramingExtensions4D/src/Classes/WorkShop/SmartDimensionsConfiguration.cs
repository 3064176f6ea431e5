using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The smart dimensions configuration chosen for an assembly view, by its Guid and name.
    /// </summary>
    public class SmartDimensionsConfiguration
    {
        public ConfigurationNameAndGuid Configuration { get; set; }
    }
}
