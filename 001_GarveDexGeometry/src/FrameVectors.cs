using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.Geometry
{
    /// <summary>
    /// The directions in which a framed host is seen: left to right, bottom to top, and its normal.
    /// </summary>
    public class FrameVectors : FrameVectorBase
    {
        public FrameVectors()
        {
        }

        public FrameVectors(HostObject host) : base(host)
        {
        }

        public FrameVectors(FrameVectorBase vectors)
        {
            Normal = vectors.Normal;
            LeftToRight = vectors.LeftToRight;
            BottomToTop = vectors.BottomToTop;
        }

        public new static FrameVectors Create(XYZ normal, XYZ leftToRight, XYZ bottomToTop)
        {
            return new FrameVectors { Normal = normal, LeftToRight = leftToRight, BottomToTop = bottomToTop };
        }
    }
}
