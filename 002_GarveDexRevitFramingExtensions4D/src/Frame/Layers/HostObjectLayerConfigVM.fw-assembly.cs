using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    public partial class HostObjectLayerConfigVM
    {
        /// <summary>
        /// The layer of the host type's compound structure at layerIndex (at this row's place where it is -1), with
        /// the kind of frame this row gives it; null where the type has no such layer.
        /// </summary>
        public HostObjectLayerForConfig FindInType(HostObjAttributes hostType, int layerIndex)
        {
            var index = layerIndex == -1 ? Number - 1 : layerIndex;
            var layers = hostType?.GetCompoundStructure()?.GetLayers();
            if (layers == null || index < 0 || index >= layers.Count)
                return null;
            return new HostObjectLayerForConfig
            {
                LayerIndex = index,
                LayerFunction = layers[index].Function.ToString(),
                Width = layers[index].Width,
                FramingLayerType = FramingLayerType
            };
        }
    }
}
