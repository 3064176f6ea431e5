using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class CommonWallFrameInfo
    {
        /// <summary>The directions in which the frame is seen: left to right, bottom to top, and its normal.</summary>
        public FrameVectors FrameV { get; set; }
    }
}
