/*
 * Holds the frame configurations found in the framing configuration directory. After the base
 * class loads the files, OnLoaded runs a chain of migrations on each configuration in memory.
 * Lookups go by name or by a layer config's GUID. GetConfigurationByName skips the loaded list and
 * reads one file directly. A shared instance is kept in GlobalCache; saving under a name or
 * deleting removes it, so the next cached request builds a fresh repository.
 */
using GarveDex.Repository.Common;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;
using Ac.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class WallPlusConfigRepository : XmlConfigurationRepositoryBase<FrameConfigurationInfo>
    {
        public WallPlusConfigRepository(string path) : base(path) { }

        protected override void OnLoaded(IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> configurations)
        {
            Migrate(configurations);
        }

        /// <summary>
        /// Migrations run in this order for each configuration. Steps inside their own try blocks
        /// fail alone. A throw from an unguarded step (plates, custom connections, panels,
        /// intersections) goes to the outer catch and ends the loop, so later configurations skip
        /// every migration.
        /// </summary>
        public void Migrate(IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> configurations)
        {
            try
            {
                foreach (var configurationInfo in configurations)
                {
                    SeparateSlopedNonSlopedPlatesMigrate.Migrate(configurationInfo?.Item);
                    try
                    {
                        configurationInfo.Item.DefaultWallFrame.ToolsSettings.CheckAndFixToolSettingsCompatability();
                    }
                    catch
                    {
                        ;
                    }
                    try
                    {
                        configurationInfo.Item.DefaultBottomPlateInfo?.MigrateCutBottomPlateSettings();
                        configurationInfo.Item.DefaultBottomPlatePadInfo?.MigrateCutBottomPlateSettings();
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        new MigrateFrameEndsAndTToCustomJoins().Migrate(configurationInfo.Item);
                    }
                    catch { }
                    CustomConnectionLinkToConfiguration.OnFrameConfigurationDeserialized(configurationInfo?.Item); 
                    new FramePanelsMigrator().Migrate(configurationInfo?.Item);
                    new IntersectionResolveTypeMigrator().Migrate(configurationInfo?.Item);
                }


            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Builds lightweight name, GUID, type and material entries. If an exception occurs in the
        /// loop, the directory filter below is skipped and the partial list is returned unfiltered.
        /// </summary>
        public List<FrameConfigurationBase> GetConfigBaseInfo()
        {
            var configs = new List<FrameConfigurationBase>();
            try
            {
                foreach (var deserialized in Configurations)
                {
                    if (deserialized == null) continue;
                        configs.Add(
                            new FrameConfigurationBase(deserialized.Item.ConfigurationName,
                                deserialized.Item.GUID,
                                 deserialized.Item.DefaultCommonFramingSettings.ConfigType,
                                    deserialized.Item.DefaultCommonFramingSettings.MaterialClass,
                                null));
                }
                // An entry is kept only if a subdirectory of the same name exists. For example,
                // "Wall A" survives only when PathToDirectory/Wall A exists.
                configs.RemoveAll(x => !Directory.Exists(Path.Combine(PathToDirectory, x.Name)));
            }
            catch
            {

            }

            return configs;
        }

        public FrameConfigurationInfo GetConfiguration(string name)
        {
            FrameConfigurationInfo result = null;
            try
            {
                result = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
            }
            catch
            {
            }

            return result;
        }
      
        public static FrameConfigurationInfo GetConfigurationByName(string name)
        {
            FrameConfigurationInfo toReturn = null;
            try
            {
                // The file name is the configuration name plus ".xml"; for example, "Exterior"
                // maps to Exterior.xml in the repository path. A missing file or a failed
                // deserialization gives null.
                string configFilePath = Path.Combine(GetConfigurationsRepositoryPath(),
                    name + ".xml");
                if (File.Exists(configFilePath))
                {
                    toReturn = (FrameConfigurationInfo)ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), configFilePath);
                }
            }
            catch
            {

            }

            return toReturn;
        }

        public FrameConfigurationInfo GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
        {
            FrameConfigurationInfo toReturn = null;
            try
            {
                try
                {
                    // When a GUID is set, the matching configuration's name is written back into
                    // the caller's layerConfigVM before the lookup by name. If no GUID matches,
                    // First throws, the existing name stays, and the lookup uses it.
                    if (!String.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName
                            = this.Configurations.First(x => x.Item.GUID
                                == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
                    }

                }
                catch
                {
                    ;;
                }
                return GetConfiguration(layerConfigVM.ConfigurationName);
            }
            catch
            {

            }

            return toReturn;
        }
        public static WallPlusConfigRepository GetConfigurationsRepository()
        {
            // The factory given to the cache builds a repository on the framing configuration
            // path.
            return GlobalCache.CacheManager.Get(() => new WallPlusConfigRepository(GetConfigurationsRepositoryPath()));
        }

        public static WallPlusConfigRepository GetCachedConfigurationsRepository(bool initNewIfNoCache = true)
        {
            if (initNewIfNoCache)
            {
                return GetConfigurationsRepository();
            }
            else
            {
                // Without initialization, this returns whatever the cache holds for this type.
                return GlobalCache.CacheManager.Get<WallPlusConfigRepository>();
            }
        }
        /// <summary>
        /// Failures while creating the directory are swallowed, and the path is returned either
        /// way.
        /// </summary>
        public static string GetConfigurationsRepositoryPath(bool createIfNotExists = true)
        {
            string configurationRepositoryPath = ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();
            try
            {

                if (!Directory.Exists(configurationRepositoryPath))
                {
                    if (createIfNotExists)
                    {
                        Directory.CreateDirectory(configurationRepositoryPath);
                    }
                }
            }
            catch
            {
                ;
            }

            return configurationRepositoryPath;
        }

        /// <summary>
        /// The document argument is not passed on, and the success result is dropped.
        /// </summary>
        public void Persist(FrameConfigurationInfo config, Document doc = null, string configurationName = "")
        {
            TryPersist(config, configurationName);
        }

        public bool TryPersist(FrameConfigurationInfo config, string configurationName = "")
        {
            if (config == null) return false;
            // The save runs through ExecuteAfterLoading, and its bool result decides success. The
            // cached repository is dropped only when a name is given, so a named save makes the
            // next cached request rebuild from disk.
            if (ExecuteAfterLoading(() => config.Persist(configurationName)))
            {
                if (!string.IsNullOrWhiteSpace(configurationName))
                {
                    GlobalCache.CacheManager.Remove<WallPlusConfigRepository>();
                }
                return true;
            }
            return false;
        }


        public void Delete(FrameConfigurationInfo config)
        {
            if (config == null) return;
            // The file is removed before the cache entry. If DeleteFile throws, the cached
            // repository stays in place.
            config.DeleteFile();
            GlobalCache.CacheManager.Remove<WallPlusConfigRepository>();
        }
    }
}
