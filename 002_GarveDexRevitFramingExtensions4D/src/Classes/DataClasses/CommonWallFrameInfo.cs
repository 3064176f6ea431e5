using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The framing information that a frame keeps of its own, with the host that it frames.
    /// </summary>
    public class CommonWallFrameInfo : CommonFrameInfo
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

        /// <summary>How the frame's studs were laid out (the configuration's vertical studs, as the frame was made).</summary>
        public SpacingType StudSpacingType { get; set; }

        public SpacingType FirstStudSpacingType { get; set; }

        /// <summary>The spacing between studs.</summary>
        public double Spacing { get; set; }

        /// <summary>The offset of the first stud at the left end.</summary>
        public double DGL1 { get; set; }

        /// <summary>The offset of the first stud at the right end.</summary>
        public double DGR1 { get; set; }

        public bool SameStartEndOffset { get; set; }

        /// <summary>The frame's offsets from its host's bottom and top, as the configuration's <see cref="WallOffsets"/>.</summary>
        public double BottomOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        public double TopOffset { get; set; }

        public double TopSlopedOffset { get; set; }

        public bool BottomOffsetIsNotOnFramePlane { get; set; }

        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool TopOffsetIsNotOnFramePlane { get; set; }

        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }

        public FramingHost GetFrameHost(Document doc)
        {
            return new FramingHost(doc.GetElement(FrameHostUniqueId));
        }

        /// <summary>The directions in which the frame is seen: left to right, bottom to top, and its normal.</summary>
        public FrameVectors FrameV { get; set; }

        /// <summary>The slope of the framed host in radians: 0 for a wall or a flat floor.</summary>
        public double FrameHostSlope { get; set; }
    }
}
