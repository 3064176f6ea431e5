using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    /// <summary>
    /// The configuration of a frame end at a join: how the end is built (its end type), how far the frame stops
    /// short of the host's end, and the custom connection whose beams build it.
    /// </summary>
    public class RotatableConnectionBase
    {
        public RotatableConnectionBase() { }

        /// <summary>
        /// A copy of <paramref name="other"/> with a custom connection of its own, which a join type without a configuration of its own starts from.
        /// </summary>
        public RotatableConnectionBase(RotatableConnectionBase other)
        {
            ConnectionJoinType = other.ConnectionJoinType;
            FrameHostEndOffset = other.FrameHostEndOffset;
            CustomConnection = ObjectCopier.CloneXML(other.CustomConnection);
        }

        public FrameEndType ConnectionJoinType { get; set; }

        public double FrameHostEndOffset { get; set; }

        public CustomConnectionBase CustomConnection { get; set; } = new CustomConnectionBase();

        /// <summary>How the plates of each row are split or shortened at the frame end.</summary>
        public PlatesSplitInfo PlatesSplitInfo { get; set; } = new PlatesSplitInfo();
    }
}
