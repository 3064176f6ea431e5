/*
 * Holds the CNC export destination configurations stored under the application data and tool
 * folder. GetRepository is the way to get an instance: it constructs the repository, calls Init,
 * then calls CheckIfAnyAvailable. When no configurations exist, that last call seeds one default
 * configuration so callers find at least one.
 */
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Repository.Common;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace GarveDex.CncUtils.ExportDestination
{
    public class CncExportDestinationConfigurationRepository : GenericRepository<CncExportDestinationConfiguration>
    {
        /// <summary>
        /// Private, so instances come only through GetRepository, which makes the Init call.
        /// </summary>
        private CncExportDestinationConfigurationRepository()
            : base(false)
        {

        }

        private void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                var config = new CncExportDestinationConfiguration();

                // The new configuration is given exactly one destination item, pointing at the
                // tool folder with an empty display name. The list is replaced whenever its count
                // is not one, and that includes a null list.
                if (config.Items?.Count != 1)
                {
                    config.Items = new System.Collections.Generic.List<GarveDex.Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel>()
                    {
                        new GarveDex.Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel()
                        {
                            Item = ApplicationData.GetApplicationDataAndToolFolder(),
                            DisplayName = string.Empty
                        }
                    };
                }

                // Persists the seed under an empty name, then ReLoad refreshes Configurations so
                // it includes the new entry.
                config.Persist("");
                ReLoad();
            }
        }

        public static CncExportDestinationConfigurationRepository GetRepository()
        {

            var repo = new CncExportDestinationConfigurationRepository();
            repo.Init();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        /// <summary>
        /// Creates the folder when it is missing. If creating it throws, the exception is dropped
        /// and the path is still returned, so any problem only shows up on later file access.
        /// </summary>
        public static string GetPathToConfigs()
        {
            var path = ApplicationData.GetApplicationDataAndToolFolder();

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

            }
            catch
            {
            }
            return path;
        }
    }
}
