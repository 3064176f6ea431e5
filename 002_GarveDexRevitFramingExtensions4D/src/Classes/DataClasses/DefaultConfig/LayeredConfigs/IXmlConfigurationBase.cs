using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    /// <summary>
    /// A framing, opening or details configuration kept as an XML file; not valid while it names types that the
    /// project doesn't hold.
    /// </summary>
    public interface IXmlConfigurationBase : IXmlConfiguration
    {
        bool IsValid { get; set; }
    }
}
