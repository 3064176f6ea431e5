using System;
using System.IO;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A named framing configuration, kept as an XML file in the framing configuration folder beside a folder of
    /// its own name (for its opening configurations).
    /// </summary>
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; }

        public bool IsValid { get; set; } = true;

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Writes the configuration to its file; a name given renames it first. False when it has no name or the
        /// file can't be written.
        /// </summary>
        public bool Persist(string configurationName = "")
        {
            if (!string.IsNullOrWhiteSpace(configurationName))
                ConfigurationName = configurationName;
            if (string.IsNullOrWhiteSpace(ConfigurationName))
                return false;
            try
            {
                Directory.CreateDirectory(Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), ConfigurationName));
                ApplicationData.SerializeXmlWithPath(this, GetFilePath());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void DeleteFile()
        {
            if (File.Exists(GetFilePath()))
                File.Delete(GetFilePath());
        }

        private string GetFilePath()
            => Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), ConfigurationName + ".xml");
    }
}
