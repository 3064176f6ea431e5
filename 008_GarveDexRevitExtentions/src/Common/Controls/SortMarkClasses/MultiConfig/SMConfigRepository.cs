using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Repository.Common;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sort and mark configurations of a category that the XML files of a folder (and of its subfolders, one a
    /// category) hold: those that write to the parameter named, unless any parameter is asked for or the
    /// configuration's own parameter is used.
    /// </summary>
    public class SMConfigRepository
    {
        public const string EmptyConfigurationGuid = "-1";

        public SMConfigRepository(string path, Category category, string parameterName, bool fromConfigParam,
            bool anyParameter, SmConfigType configType, bool addEmptyDefaultConfiguration)
        {
            Path = path;
            ConfigType = configType;
            long categoryId = category?.Id.IntOrLong() ?? -1;
            bool byParameter = !fromConfigParam && !anyParameter && !string.IsNullOrEmpty(parameterName);
            Configurations = new SerializedTypeProvider(path).GetObjectsAndFileInfoFromPath<SMConfig>(true)
                .Where(x => x.Item.CategoryId == categoryId)
                .Where(x => !byParameter || x.Item.ConfigurationParameter?.InternalDisplayName == parameterName)
                .ToList();
            if (addEmptyDefaultConfiguration)
            {
                var empty = new SMConfig(category, byParameter ? parameterName : null) { ConfigurationGUID = EmptyConfigurationGuid };
                Configurations.Insert(0, new DeserializedObjectFromFile<SMConfig>(empty));
            }
        }

        public string Path { get; }

        public SmConfigType ConfigType { get; }

        public List<DeserializedObjectFromFile<SMConfig>> Configurations { get; }

        /// <summary>
        /// The first configuration read from the folder, else the empty one.
        /// </summary>
        public DeserializedObjectFromFile<SMConfig> GetDefaultConfig()
        {
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID != EmptyConfigurationGuid)
                ?? Configurations.FirstOrDefault();
        }
    }
}
