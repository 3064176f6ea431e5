using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// A frame of a host whose members split the host's parts of a layer.
    /// </summary>
    public class SplitByFrame
    {
        public SplitByFrame(FramingHost frameHost, TotalFrame frame, bool frameIsInSameLayerAsParts)
        {
            FrameHost = frameHost;
            Frame = frame;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }
    }
}
