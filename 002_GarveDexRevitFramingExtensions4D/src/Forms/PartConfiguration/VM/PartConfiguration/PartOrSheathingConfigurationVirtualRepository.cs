/*
 * Finds the sheathing or part configuration linked to a host layer by searching the configurations
 * of the repository that matches the layer's type. Both repositories are fixed at construction;
 * any that is not given comes from GetRepository.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    /// <summary>
    /// The sheathing and part configurations as the layers of host types are linked to them: a sheathing layer to a
    /// sheathing configuration, any other layer to a part configuration, by the layer's linked name or id.
    /// </summary>
    public class PartOrSheathingConfigurationVirtualRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        private readonly PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> _sheathingConfigRepository;
        private readonly PartOrSheathingConfigurationVmRepository<PartConfigurationVM> _partConfigRepository;

        public PartOrSheathingConfigurationVirtualRepository(PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingConfigRepository = null,
            PartOrSheathingConfigurationVmRepository<PartConfigurationVM> partConfigRepository = null)
        {
            _sheathingConfigRepository = sheathingConfigRepository ?? PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
            _partConfigRepository = partConfigRepository ?? PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();
        }

        public PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            return GetAllConfigurations(layerConfig.FramingLayerType).FirstOrDefault(x =>
            {
                // GetAllConfigurations fills exactly one of the two, so this takes whichever is
                // set, typed as their common interface.
                var configuration = (Repository.Configuration.IXmlConfiguration)x.SheathingConfiguration ?? x.PanelingConfiguration;
                // Either a name match or a GUID match is enough; the first match in repository
                // order wins, and null is returned when nothing matches.
                return configuration.ConfigurationName == layerConfig.SheathingConfigurationName || configuration.GUID == layerConfig.SheathingConfigurationGUID;
            });
        }

        public List<PartOrSheathingConfiguration> GetAllConfigurations(FrameLayerType layerType)
        {
            // Sheathing layers search the sheathing repository and every other layer searches the
            // part repository; each saved configuration is wrapped together with the layer type.
            return layerType.IsSheathing()
                ? _sheathingConfigRepository.GetConfigBaseInfo(false).Select(x => new PartOrSheathingConfiguration(x, null, layerType)).ToList()
                : _partConfigRepository.GetConfigBaseInfo(false).Select(x => new PartOrSheathingConfiguration(null, x, layerType)).ToList();
        }
    }
}
