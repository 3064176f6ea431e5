using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The layers of a host to frame with a framing configuration applied to it: those that the given links of its
    /// type give the configuration's layer type; where none do, all of its layers, not valid, for the user to choose.
    /// </summary>
    public class ApplyLayersToFrameProvider
    {
        public ApplyLayersToFrameProvider(Document doc, WallPlusConfigRepository configurationsRepository, BeamTypesCahce globalDetails)
        {
        }

        public List<FrameLayerData> GetLayersToFrame(FramingHost host, FrameConfigurationInfo framingConfiguration,
            HostObjAttributes hostObjectAttributes, HostObjectAttrbutesAndLayerInfo hostTypeAndLayers)
        {
            var layers = hostObjectAttributes?.GetCompoundStructure()?.GetLayers();
            if (layers == null)
                return new List<FrameLayerData>();

            var layerType = ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType);
            var links = hostTypeAndLayers.LayerInfo.Where(x => x.Number > 0 && x.Number <= layers.Count).ToList();
            var valid = links.Any(x => x.FramingLayerType == layerType);
            return links.Where(x => !valid || x.FramingLayerType == layerType).Select(link => new FrameLayerData
            {
                FrameHost = host,
                Layer = new CompoundStructureLayerInfo { Layer = layers[link.Number - 1], LayerIndex = link.Number - 1 },
                LayerLinkInfo = link,
                LayerFramingConfig = framingConfiguration,
                ValidationResult = valid ? PreFrameValidationError.Valid : PreFrameValidationError.NoConfiguration
            }).ToList();
        }
    }
}
