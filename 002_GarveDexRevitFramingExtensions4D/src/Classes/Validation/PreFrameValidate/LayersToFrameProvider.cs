/*
 * Turns the layer links of a framing host's type into FrameLayerData entries. Each entry gets the
 * compound-structure layer that the link's one-based number points to. Links whose configuration
 * cannot be found are still returned, marked NoConfiguration, so a later check can report them
 * instead of losing them.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate
{
    /// <summary>
    /// The layers of a host that are to be framed: those that the host type's links give one of the asked frame
    /// layer types, each with the framing configuration its link names.
    /// </summary>
    public class LayersToFrameProvider
    {
        private readonly WallPlusConfigRepository _configurationsRepository;

        public LayersToFrameProvider(Document doc, WallPlusConfigRepository configurationsRepository, BeamTypesCahce globalDetails)
        {
            _configurationsRepository = configurationsRepository;
        }

        public List<FrameLayerData> GetLayersToFrame(FramingHost host, FrameLayerType[] frameLayerTypes)
        {
            var layersToFrame = new List<FrameLayerData>();
            // The layers and links are read from the type of the parent host.
            var hostType = HostObjectUtilities.GetHostObjectType(host.ParentHost);
            var layers = hostType?.GetCompoundStructure()?.GetLayers();
            var links = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType);
            // A host type with no compound structure or no link info gives an empty list, not an
            // error.
            if (layers == null || links == null)
            {
                return layersToFrame;
            }

            // Link numbers are one-based: number 3 with five layers picks layers[2]. Zero,
            // negative and past-count numbers are skipped, which keeps the index in range.
            foreach (var link in links.LayerInfo.Where(x => frameLayerTypes.Contains(x.FramingLayerType) && x.Number > 0 && x.Number <= layers.Count))
            {
                // With no repository, every layer gets a null configuration and so is marked
                // NoConfiguration.
                var configuration = _configurationsRepository?.GetConfiguration(link);
                layersToFrame.Add(new FrameLayerData
                {
                    FrameHost = host,
                    Layer = new CompoundStructureLayerInfo { Layer = layers[link.Number - 1], LayerIndex = link.Number - 1 },
                    LayerLinkInfo = link,
                    LayerFramingConfig = configuration,
                    ValidationResult = configuration == null ? PreFrameValidationError.NoConfiguration : PreFrameValidationError.Valid
                });
            }

            return layersToFrame;
        }
    }
}
