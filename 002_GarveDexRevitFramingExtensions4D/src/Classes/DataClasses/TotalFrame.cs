using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame made for one layer of a host: the layer, and the parts of the frame (segments, managers of the
    /// studs, noggings, openings, ...), which are stored on the host under the layer's keys.
    /// </summary>
    public partial class TotalFrame
    {
        [XmlIgnore]
        public FramingHost FramingHost { get; set; }

        public TotalFrameLayerInfo LayerInfo { get; set; }
    }
}
