namespace GarveDex.Repository.Configuration
{
    /// <summary>
    /// A stored link to a configuration, by its Guid and its name.
    /// </summary>
    public class ConfigurationNameAndGuid
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        /// <summary>
        /// The link to no configuration; its Guid is "-1", as that of the "none" item of lists.
        /// </summary>
        public static ConfigurationNameAndGuid GetNone(string name) =>
            new ConfigurationNameAndGuid { ConfigurationName = name, GUID = "-1" };
    }
}
