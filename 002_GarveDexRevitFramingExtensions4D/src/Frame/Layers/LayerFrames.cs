using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The framed layers of a host, as stored on it: each gets its own number, which keys its frame's parts.
    /// </summary>
    public class LayerFrames
    {
        public List<HostObjectLayerForConfig> Layers { get; set; } = new List<HostObjectLayerForConfig>();

        /// <summary>
        /// The stored layer equal to <paramref name="layer"/>, else <paramref name="layer"/> added under a new number.
        /// </summary>
        public HostObjectLayerForConfig AddUpdate(HostObjectLayerForConfig layer)
        {
            var existing = Layers.FirstOrDefault(x => x.EqualsTo(layer));
            if (existing != null)
            {
                existing.FramingLayerType = layer.FramingLayerType;
                return existing;
            }

            layer.Number = Layers.Count == 0 ? 0 : Layers.Max(x => x.Number) + 1;
            Layers.Add(layer);
            return layer;
        }
    }
}
