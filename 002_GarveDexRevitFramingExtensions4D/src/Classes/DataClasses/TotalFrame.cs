using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;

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

        public FrameSplits SplitsOfFrame { get; set; } = new FrameSplits();

        public ExternalAdditionalFrameElements ExternalAdditionalFrameElements { get; set; } = new ExternalAdditionalFrameElements();

        /// <summary>
        /// The element is a frame element of this frame: of its host, and of its layer.
        /// </summary>
        public bool IsFrameOf(Element element)
        {
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element);
            return frame != null && frame.FramingHost.UniqueId == FramingHost?.UniqueId && frame.LayerInfo?.Number == LayerInfo?.Number;
        }

        /// <summary>
        /// The frame elements of this frame in the document.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            return AllProjectFrames.GetAllFrameElements(doc).OfType<FamilyInstance>().Where(IsFrameOf).ToList();
        }
    }
}
