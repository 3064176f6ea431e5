using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// The frame details configurations, one XML file each (named after the configuration) in the details folder of
    /// the tool's application data, beside the framing configurations.
    /// </summary>
    public class FrameDetailsConfigurationRepository : XmlConfigurationRepositoryBase<FrameDetailsConfiguration>
    {
        public FrameDetailsConfigurationRepository() : base(GetPath()) { }

        public static string GetPath()
            => Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Frame Details Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);

        /// <summary>The configurations of the folder, by name.</summary>
        public List<FrameDetailsConfiguration> GetConfigurations() => GetConfigBaseInfo(false).OrderBy(x => x.ConfigurationName).ToList();

        /// <summary>The configuration that a frame names (its <c>FrameDetailsId</c>); null where none has that id.</summary>
        public FrameDetailsConfiguration GetConfiguration(string guid)
            => string.IsNullOrEmpty(guid) ? null : GetConfigurations().FirstOrDefault(x => x.GUID == guid);

        /// <summary>Writes the configuration to its file.</summary>
        public static void Persist(FrameDetailsConfiguration configuration)
        {
            Directory.CreateDirectory(GetPath());
            ApplicationData.SerializeXmlWithPath(configuration, Path.Combine(GetPath(), configuration.ConfigurationName + ".xml"));
        }
    }
}
