/*
 * Holds the layer a frame is built for, and reads its number and width, giving -1 and 0 when no
 * layer is set.
 */
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The layer that a frame is made for.
    /// </summary>
    public class TotalFrameLayerInfo
    {
        public TotalFrameLayerInfo()
        {
        }

        public TotalFrameLayerInfo(HostObjectLayerForConfig mainLayer)
        {
            MainLayer = mainLayer;
        }

        public HostObjectLayerForConfig MainLayer { get; set; }

        /// <summary>
        /// A frame with no layer reads -1, so the equality comparer treats two such frames as the
        /// same layer.
        /// </summary>
        public int Number => MainLayer?.Number ?? -1;

        public double GetCurrentLayerWidth()
        {
            return MainLayer?.Width ?? 0;
        }
    }
}
