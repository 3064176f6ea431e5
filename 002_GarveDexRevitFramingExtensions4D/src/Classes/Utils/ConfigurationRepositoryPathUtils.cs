using System.IO;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The folders of the tool's configurations, under the tool's application data folder.
    /// </summary>
    public static class ConfigurationRepositoryPathUtils
    {
        public static string GetPathToCommonToolFolder() => ApplicationData.GetApplicationDataAndToolFolder();

        /// <summary>The framing configurations of the current unit system (Metric or Imperial).</summary>
        public static string GetPathToFramingConfigurations()
            => Path.Combine(GetPathToCommonToolFolder(), "Framing Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);

        public static string GetOrCreatePathToSelectionFiltersConfigurations()
            => Directory.CreateDirectory(Path.Combine(GetPathToCommonToolFolder(), "Selection Filters")).FullName;
    }
}
