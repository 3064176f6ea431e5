using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The framing information that a frame keeps of its own, with the host that it frames.
    /// </summary>
    public partial class CommonWallFrameInfo : CommonFrameInfo
    {
        /// <summary>The name of the framing configuration that the frame was made with.</summary>
        public string InitialConfigurationName { get; set; }

        /// <summary>
        /// The unique id of the host that the frame is made for.
        /// </summary>
        public string FrameHostUniqueId { get; set; }

        /// <summary>
        /// The direction from the host's start to its end, as the frame was laid out along it (stored in a namespace
        /// of its own, apart from the Revit XYZ of <see cref="FrameV"/>).
        /// </summary>
        [System.Xml.Serialization.XmlElement(Namespace = "GarveDex.Revit.Extentions.Serialization")]
        public GarveDex.Revit.Extentions.Serialization.XYZ StartToEndDirection { get; set; }

        public FramingHost GetFrameHost(Document doc)
        {
            return new FramingHost(doc.GetElement(FrameHostUniqueId));
        }
    }
}
