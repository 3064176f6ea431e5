/*
 * Loads smart-assembly settings objects from the XML files in one directory and answers lookups by
 * name or by a stored default name. The constructor creates the directory, reads the default-name
 * record, then calls ReLoad. If any of that throws, the list falls back to empty, so
 * Configurations is not null once construction finishes. ReLoad seeds an empty directory from an
 * example file and keeps the list sorted by configuration name. The static helpers build a new
 * repository for every call, so each static lookup reads the directory again.
 */
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyWorkshopConfigRepository : IConfigurationFilesRepositorySimple<SmartAssembliesSettingsVM>
    {
        private readonly string _path;
        private IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> _configurations;
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get => _defaultConfigInfo;
            set => _defaultConfigInfo = value;
        }

        public IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> Configurations => _configurations;

        public AssemblyWorkshopConfigRepository(string path)
        {

            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch
            {
                // Only fills in an empty list when the failure happened before ReLoad assigned
                // one. A list that was already assigned is kept, even if it is unsorted.
                if (_configurations == null) _configurations = new List<DeserializedObjectFromFile<SmartAssembliesSettingsVM>>();
            }

        }
        public string GetFullPath(string fileName) => Path.Combine(_path, fileName);

        public void ReLoad()
        {
            SerializedTypeProvider typeProvider = new SerializedTypeProvider(_path);
            //Get configurations
            _configurations = typeProvider.GetObjectsAndFileInfoFromPath<SmartAssembliesSettingsVM>(false);
            //Create default one
            if (!_configurations.Any())
            {
                //Load default file

                var defaultConfig = ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"), "Example ConfigurationD.xml")) as SmartAssembliesSettingsVM;
                // If the example file is missing or is not a settings object, the cast yields null
                // and the repository stays empty.
                if (defaultConfig != null)
                {
                    // After saving the example, its name becomes the stored default. The directory
                    // is read a second time so the list matches the files as they are after the
                    // save.
                    defaultConfig.Persist();

                    _defaultConfigInfo.ConfigurationName = defaultConfig.ConfigurationName;
                    _defaultConfigInfo.Persist();
                    _configurations = typeProvider.GetObjectsAndFileInfoFromPath<SmartAssembliesSettingsVM>(false);
                }

            }
        // ToList makes the sorted result a list, so later enumerations do not run the query again.
        // An entry whose Item is null makes this line throw, and the constructor's catch handles
        // that.
        _configurations = _configurations.OrderBy(x => x.Item.ConfigurationName).ToList();
        }

        public DeserializedObjectFromFile<SmartAssembliesSettingsVM> GetDefaultConfig()
        {
            try
            {
                // First throws when no name matches, or when an Item is null. The catch then sends
                // control to the fallback below.
                var defaultConfig = Configurations.First(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (defaultConfig != null) return defaultConfig;
            }
            catch (Exception)
            {
                // ignored
            }
            // The fallback is the first configuration whose name is not "-1". It returns null when
            // there is none.
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Never returns null. It tries the stored default name, then the first entry, and finally
        /// a new empty settings object. For example, with an empty directory and no example file,
        /// First throws and the new object is returned.
        /// </summary>
        public SmartAssembliesSettingsVM GetDefaultConfiggg(Document doc)
        {
            try
            {
                if (!_configurations.Any())
                {
                    ReLoad();
                }

                var defaultConfig = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (defaultConfig != null) return defaultConfig;
                defaultConfig = GetConfigBaseInfo().First();
                if (defaultConfig != null) return defaultConfig;
            }
            catch (Exception) { }
            return new SmartAssembliesSettingsVM();
        }
        /// <summary>
        /// Skips null wrapper entries, but a wrapper whose Item is null still adds null. A failure
        /// partway through returns what was collected so far.
        /// </summary>
        public List<SmartAssembliesSettingsVM> GetConfigBaseInfo()
        {
            var configs = new List<SmartAssembliesSettingsVM>();
            try
            {
                foreach (var deserializedObject in Configurations)
                {
                    if (deserializedObject == null) continue;
                    configs.Add(deserializedObject.Item);

                }              
            }
            catch (Exception) { }
            return configs;
        }
        public SmartAssembliesSettingsVM GetConfiguration(string name)
        {
            SmartAssembliesSettingsVM toReturn=null;
            try
            {
                // Returns null both when no name matches and when the search throws.
                toReturn = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
            }
            catch (Exception) {}
            return toReturn;
        }

        /// <summary>
        /// Returns null for every layer type.
        /// </summary>
        public SmartAssembliesSettingsVM GetDefaultConfig(Frame.Layers.FrameLayerType frameLayerType)
        {
            return null;
        }
        
        public static SmartAssembliesSettingsVM GetDefaultConfig(Document doc)
        {
            return GetRepository().GetDefaultConfiggg(doc);
        }

        public static SmartAssembliesSettingsVM GetConfigByName(Document doc, string configurationName)
        {
            return GetRepository().GetConfiguration(configurationName);
        }

        
        /// <summary>
        /// Each call reads the dimensioning config path and builds a repository from scratch.
        /// Nothing is cached between calls.
        /// </summary>
        public static AssemblyWorkshopConfigRepository GetRepository()
        {
            return new AssemblyWorkshopConfigRepository(GLOBAL_PARAMETERS.GetDimensioningConfigPath());
        }
    }
}
