namespace GarveDex.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A stored configuration, known by its Guid and its name.
    /// </summary>
    public interface IConfiguration
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }
    }
}
