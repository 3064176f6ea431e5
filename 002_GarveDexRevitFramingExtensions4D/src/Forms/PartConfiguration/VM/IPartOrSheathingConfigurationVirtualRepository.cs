/*
 * Looks up part or sheathing configurations, either one for a given layer configuration or all of
 * them for a framing layer type.
 */
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public interface IPartOrSheathingConfigurationVirtualRepository
    {
        PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig);

        List<PartOrSheathingConfiguration> GetAllConfigurations(FrameLayerType layerType);
    }
}
