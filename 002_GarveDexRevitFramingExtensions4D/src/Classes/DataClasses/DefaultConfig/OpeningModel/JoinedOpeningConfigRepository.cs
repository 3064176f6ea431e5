/*
 * Loads joined-opening configurations from an XML path and caches one repository per path.
 * GetRepository builds the repository with the current material type, beam cache and
 * opening-to-opening join type, then runs FilterAndMigrate. FilterAndMigrate keeps only the
 * configurations of that join type, marks each configuration valid or invalid for the material,
 * and hands each one to the custom-connection link. These properties must be set before
 * FilterAndMigrate runs, because it reads all three.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using GarveDex.Repository.Common;
using StructuralMaterialType = Autodesk.Revit.DB.Structure.StructuralMaterialType;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T> where T : JoinedOpeningConfig
    {
        public BeamTypesCahce GlobalBeams = new BeamTypesCahce();
        public StructuralMaterialType CurrentMaterialType;
        public OpeningOpeningJoinType CurrentJoinType;


        public JoinedOpeningConfigRepository(string path) : base(path)
        {
        }

        private bool _applyFilterAndMigrate;


        protected override void OnLoaded(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
        }


        public void FilterAndMigrate(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
            try
            {
                try
                {
                    // Narrows the stored configurations to those whose join type equals
                    // CurrentJoinType. If this step fails, the configurations stay unfiltered and
                    // processing continues.
                    SetConfigurations(Configurations.Where(x => x.Item.JoinType == CurrentJoinType).ToList());
                }
                catch
                {
                    // ignored
                }

                // Each configuration has its own try block, so one that throws does not stop the
                // rest from being processed.
                foreach (var conf in configurations)
                {
                    try
                    {
                        // Opening types are validated only for wood, steel and precast concrete.
                        // For any other material, IsValid keeps its deserialized value.
                        if (CurrentMaterialType == StructuralMaterialType.Wood || CurrentMaterialType == StructuralMaterialType.Steel ||
                            CurrentMaterialType == StructuralMaterialType.PrecastConcrete)
                        {
                            conf.Item.IsValid = conf.Item.IsAllOpeningTypesValid(CurrentMaterialType, GlobalBeams, GlobalBeams.LastSeenTypesFilter);
                        }

                        // Runs whether or not validation happened, linking the configuration to
                        // its custom connections.
                        CustomConnectionLinkToConfiguration.OnJoinedOpeningConfigurationDeserialized(conf.Item);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
            }
        }

        #region Static Methods

        public static List<JoinedOpeningConfig> GetAllJoinConfigsFull(FrameConfigurationData confData,
            StructuralMaterialType mt, BeamTypesCahce beamCache, bool refreshCache = false)
        {
            return GetRepository(confData, mt, beamCache, refreshCache).GetConfigBaseInfo(false);
        }

        public static JoinedOpeningConfigRepository<JoinedOpeningConfig> GetRepository(FrameConfigurationData confData,
            StructuralMaterialType mt, BeamTypesCahce beamCache, bool refreshCache = false)
        {
            // The cache key is the configuration path alone. The material type and beam cache
            // passed here only take effect when the factory below actually builds a new
            // repository.
            var path = JoinedOpeningConfig.GetPath(confData, true);

            // Dropping the cached entry forces the factory to run again. This rebuilds the
            // repository with the arguments given now.
            if (refreshCache)
            {
                CacheManager.Remove(path);
            }

            return CacheManager.Get(path, () =>
            {
                // Properties are set in the initializer so that FilterAndMigrate sees them on the
                // next line.
                var repository = new JoinedOpeningConfigRepository<JoinedOpeningConfig>(path)
                    { CurrentMaterialType = mt, GlobalBeams = beamCache, CurrentJoinType = confData.OpeningToOpeningJoinType };
                repository.FilterAndMigrate(repository.Configurations);
                return repository;
            });
        }

        #endregion
    }

}
