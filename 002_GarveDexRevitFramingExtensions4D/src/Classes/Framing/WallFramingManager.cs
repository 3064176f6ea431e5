using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Frames one layer of a host: the host and the frame made for the layer.
    /// </summary>
    public partial class WallFramingManager
    {
        public WallFramingManager(FramingHost frameHost, TotalFrame frame)
        {
            FrameHost = frameHost;
            Frame = frame;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }

        public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
        {
            frame.FramingHost = frameHost;
            return new WallFramingManager(frameHost, frame);
        }
    }
}
