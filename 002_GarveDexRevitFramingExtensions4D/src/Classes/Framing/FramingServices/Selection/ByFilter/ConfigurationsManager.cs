/*
 * Keeps the in-memory list of named selection-filter configurations and mirrors saves and
 * deletions into a file repository. The constructor loads whatever the repository returns and,
 * only if that is empty, adds an unsaved "Default" entry, so the list never starts empty. Callers
 * add entries in memory first and persist them later through SaveConfiguration, which looks them
 * up by GUID string; deletion is by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class ConfigurationsManager
    {
        private readonly ConfigurationFileRepository<SelectionFilterRulesConfiguration>
            _filterConfigurationsRepository;

        public List<SelectionFilterRulesConfiguration> Configurations { get; } =
            new List<SelectionFilterRulesConfiguration>();

        public ConfigurationsManager()
        {
            string pathToConfigurations = ConfigurationRepositoryPathUtils.GetOrCreatePathToSelectionFiltersConfigurations();
            _filterConfigurationsRepository =
                new ConfigurationFileRepository<SelectionFilterRulesConfiguration>(pathToConfigurations);

            Configurations.AddRange(_filterConfigurationsRepository.Get());
            // The default entry exists only in memory until SaveConfiguration is called with its
            // Id.
            if (Configurations.Any())
                return;

            SelectionFilterRulesConfiguration defaultConfiguration =
                new SelectionFilterRulesConfiguration {Name = "Default", Id = Guid.NewGuid()};

            Configurations.Add(defaultConfiguration);
        }

        public void SaveConfiguration(string configurationId)
        {
            if (string.IsNullOrEmpty(configurationId))
                return;

            // Matches on Guid.ToString(), so the caller must pass the same format, as the view
            // model does with Id.ToString(); an unknown id saves nothing.
            SelectionFilterRulesConfiguration configuration = Configurations.FirstOrDefault(configuration =>
                configuration.Id.ToString() == configurationId);
            if (configuration != null)
                _filterConfigurationsRepository.Save(configuration);
        }

        public SelectionFilterRulesConfiguration AddConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
                return null;

            // Name comparison is ordinal and case-sensitive: with "Default" present, "Default"
            // returns null but "default" is added.
            if (Configurations.FirstOrDefault(configuration =>
                    configuration.Name == configurationName) != null)
                return null;

            SelectionFilterRulesConfiguration newConfiguration =
                new SelectionFilterRulesConfiguration {Name = configurationName, Id = Guid.NewGuid()};

            Configurations.Add(newConfiguration);
            return newConfiguration;
        }

        public void DeleteConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
                return;

            var configuration = Configurations.FirstOrDefault(configuration =>
                configuration.Name == configurationName);
            if (configuration == null)
                return;

            // The repository is told to delete only when the entry was actually removed from the
            // list.
            if (!Configurations.Remove(configuration))
                return;

            _filterConfigurationsRepository.Delete(configurationName);
        }
    }
}
