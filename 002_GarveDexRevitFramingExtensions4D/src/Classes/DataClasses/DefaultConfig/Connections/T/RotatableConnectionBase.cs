using GarveDex.Revit.FramingExtensions4D.FramingJoins;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    /// <summary>
    /// The configuration of a frame end at a join: how the end is built (its end type) and how far the frame stops
    /// short of the host's end.
    /// </summary>
    public class RotatableConnectionBase
    {
        public FrameEndType ConnectionJoinType { get; set; }

        public double FrameHostEndOffset { get; set; }
    }
}
