using GarveDex.Repository.Configuration.Interfaces;

namespace GarveDex.Repository.Configuration
{
    /// <summary>
    /// A configuration that a repository keeps as an XML file in its folder, one file a configuration.
    /// </summary>
    public interface IXmlConfiguration : IConfiguration
    {
    }

    /// <summary>
    /// A configuration that writes itself to its repository's folder: under its own name, or under the name given.
    /// </summary>
    public interface IXmlConfigurationWithPersistance<T>
    {
        bool Persist(string name = "");
    }
}
