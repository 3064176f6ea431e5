/*
 * Pairs a compound structure layer with the HostObjectLayerConfigVM that holds its link
 * information. Both are public fields, set directly or through the two-argument constructor, with
 * no checks.
 */
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    public class LayerAndLayersLinkInfo
    {
        public CompoundStructureLayerInfo Layer;
        public HostObjectLayerConfigVM LayerWithLinkInfo;

        public LayerAndLayersLinkInfo()
        {
        }
        public LayerAndLayersLinkInfo(CompoundStructureLayerInfo layer, HostObjectLayerConfigVM layerWithLinkInfo)
        {
            Layer = layer;
            LayerWithLinkInfo = layerWithLinkInfo;
        }
    }
}
