/*
 * Finds the smart-dimension configuration repository under the workshop and dimensioning root
 * folder and fills it the first time it is used. An empty folder gets a default point-based
 * configuration plus the configurations from the component library folder for the current unit
 * type. LoadAvailableConfigurations then turns the repository's contents into a name-sorted
 * display list headed by a localized "none" entry. The static path helpers build the folders used
 * for configurations and app settings.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.Model;
using GarveDex.Repository.Configuration;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    public class SmartDimensionsInSmartAssembliesConfigurationRepository : SmartDimensionConfigurationRepository
    {
        public SmartDimensionsInSmartAssembliesConfigurationRepository(string path, Document doc) : base(path, doc)
        {
        }

        /// <summary>
        /// Seeding only happens while the folder has no *.xml files; once a save writes one, later
        /// calls skip it. An exception ends seeding silently, so the default configuration may be
        /// saved while the library copies are not.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc)
        {
            var repositoryPath = GetPath();

            var repository = SmartDimensionConfigurationRepository.GetRepository(doc, repositoryPath);

            if (!Directory.GetFiles(repositoryPath, "*.xml").Any())
            {
                try
                {
                    // A configuration built only from point-based rules, saved under the name
                    // "Default Configuration".
                    var configDefault = new OnlyPointBasedRulesMeasureConfigurationFactory().Create("Default Configuration");
                    
                    repository.Save(configDefault);

                    var componentLibraryPath = ConfigAppDomain.GetComponentLibaryPath();
                    var unitType = ConfigAppDomain.GetComponentLibraryUnitType();

                    // Source folder is componentLibraryPath/unitType/SDIM_CONFS_FOLDER_NAME; each
                    // configuration found there is saved into the target repository.
                    var smartDimensionsMetricConfigurationRepository =
                        new SmartDimensionConfigurationRepository(Path.Combine(componentLibraryPath,
                                unitType,
                                GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME),
                            doc);

                    foreach (var measureConfiguration in smartDimensionsMetricConfigurationRepository.Get())
                    {
                        repository.Save(measureConfiguration);
                    }
                }
                catch { }
            }

            return repository;
        }

        /// <summary>
        /// Root, then SDIM_CONFS_FOLDER_NAME, then CONF_PREFIX; GetRepository reads and seeds this
        /// path.
        /// </summary>
        public static string GetPath()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
                GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME,
                GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        /// <summary>
        /// Same as GetPath without the final CONF_PREFIX segment.
        /// </summary>
        public static string GetPathWithoutMetricImperialPrefix()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
                GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
        }

        public static string GetSmartDimnsionsInSmartAssembliesAppSettingsPath()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
                GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME,
                "Settings");
        }

        /// <summary>
        /// Reads the repository for the static document; a null result becomes an empty list, so
        /// the output then holds only the "none" entry.
        /// </summary>
        public static List<DisplayModel<ConfigurationNameAndGuid>>
            LoadAvailableConfigurations(out List<MeasureConfiguration> measureConfigurations)
        {
            measureConfigurations =
                SmartDimensionsInSmartAssembliesConfigurationRepository.GetRepository(GLOBAL_SETTINGS.DocumentStatic)
                    .Get() ?? new List<MeasureConfiguration>();

            // Display keys are configuration IDs as strings, and the list is ordered by name.
            var ret = measureConfigurations
                .Select(x => new DisplayModel<ConfigurationNameAndGuid>(x.ID.ToString(), x.Name, new ConfigurationNameAndGuid()
                {
                    ConfigurationName = x.Name,
                    GUID = x.ID.ToString()
                }))
                .OrderBy(x=>x.Name)
                .ToList();

            // The "-1" entry is inserted at index 0 after sorting, so it stays first whatever the
            // names are.
            ret.Insert(0, new DisplayModel<ConfigurationNameAndGuid>("-1", Ac.Mui.Localization.GetString("cNone"), ConfigurationNameAndGuid.GetNone(Ac.Mui.Localization.GetString("cNone"))));

            return ret;
        }
    }
}
