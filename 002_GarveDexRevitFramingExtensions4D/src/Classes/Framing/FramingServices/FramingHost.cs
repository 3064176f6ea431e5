using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// A host object (wall, floor, roof, ceiling) that is framed, with the directions in which its frames are laid
    /// out.
    /// </summary>
    public class FramingHost
    {
        public FramingHost(Element host)
        {
            DirectFrameHost = host;
            Fv = ParentHost != null ? new FrameVectors(ParentHost) : null;
        }

        /// <summary>
        /// The host object whose layers are framed.
        /// </summary>
        public Element DirectFrameHost { get; }

        /// <summary>
        /// The host whose type, layers and joins the frames follow.
        /// </summary>
        public HostObject ParentHost => DirectFrameHost as HostObject;

        public Document Document => DirectFrameHost?.Document;

        public string UniqueId => DirectFrameHost?.UniqueId;

        public FrameVectors Fv { get; set; }
    }
}
