using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    public static class HostObjectProfileInLayerUtils
    {
        /// <summary>
        /// The profile of the host in the framed layer (the layer of the host's type at the layer's place); the
        /// profile given where there is one. The layer's own profile is taken, with or without
        /// <paramref name="byCurrentLayerProfile"/>: this build has no other.
        /// </summary>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(FramingHost frameHost, HostObjectLayerForConfig layer,
            bool byCurrentLayerProfile, HostObjectProfileInLayer profile)
        {
            if (profile != null)
                return profile;

            var layers = frameHost.ParentHost.GetHostObjectType()?.GetCompoundStructure()?.GetLayers();
            var layerInfo = layers != null && layer != null && layer.LayerIndex >= 0 && layer.LayerIndex < layers.Count
                ? new CompoundStructureLayerInfo { Layer = layers[layer.LayerIndex], LayerIndex = layer.LayerIndex }
                : new CompoundStructureLayerInfo();
            return HostObjectProfileInLayer.Create(frameHost, layerInfo, layer?.FramingLayerType ?? FrameLayerType.Frame);
        }
    }
}
