using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Whether a frame is made for a layer: the layer it stores stands at the same place in the host type, with the
    /// same function and width.
    /// </summary>
    public static partial class LayerComparer
    {
        public static bool IsEqual(Document doc, TotalFrameLayerInfo frameLayer, HostObjectLayerForConfig layer)
        {
            return frameLayer?.MainLayer != null && frameLayer.MainLayer.EqualsTo(layer);
        }

        public static bool IsEqual(Document doc, GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo layer, GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo other)
        {
            return layer != null && layer.EqualsTo(other);
        }

        public static bool IsEqual(Document doc, HostObjectLayerForConfig frameLayer, GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo layer)
        {
            return frameLayer != null && frameLayer.EqualsTo(layer);
        }
    }
}
