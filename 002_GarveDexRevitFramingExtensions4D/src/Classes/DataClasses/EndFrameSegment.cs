using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The stud line at an end of a frame, built by the connection configured for the join at that end.
    /// </summary>
    public class EndFrameSegment : VerticalFrameSegment
    {
        /// <summary>How the frame meets what is beside it at this end.</summary>
        public WallJoinType JoinType { get; set; }

        /// <summary>How the end is built.</summary>
        public FrameEndType EndType { get; set; }

        /// <summary>The connection configuration that builds the end.</summary>
        public RotatableConnectionBase ConnectionConfig { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>True at a split end whose frame was flipped to the opposite side.</summary>
        public bool IsFSplitedEndAndFlippedToOpposite { get; set; }

        /// <summary>Whether the end was sheathed before the frame was built anew.</summary>
        public bool PreviousSheathingState { get; set; }

        /// <summary>
        /// The wall that the frame meets at this end. The frame stores no joined host in this build, so it is none
        /// (null).
        /// </summary>
        public Wall GetConnectedWall(Wall host) => null;

        /// <summary>The end takes the connection configured for its join type (and the wall it meets).</summary>
        public void InitConnectionConfig(DefaultWallFrameInfo config, Wall connectedWall)
        {
            ConnectionConfig = PickConnectionConfigFromDefaultConfiguration(config, JoinType, connectedWall);
        }

        /// <summary>
        /// True where the frame's top and bottom meet at this end, so that it has no stud line of its own length.
        /// </summary>
        public bool IsTriangle()
        {
            return ProfileCurve?.GetCurve() == null || ProfileCurve.GetLength().IsZero();
        }

        /// <summary>
        /// The configuration that builds an end of the join type <paramref name="wallJoinType"/>; the one chosen for
        /// the type of <paramref name="connectedWall"/> where the settings hold configurations by wall type.
        /// </summary>
        public static RotatableConnectionBase PickConnectionConfigFromDefaultConfiguration(
            DefaultWallFrameInfo config, WallJoinType wallJoinType, Wall connectedWall)
        {
            if (wallJoinType.IsLJoin() || wallJoinType.IsButtLJoin())
                return config.LConnectionConfigurations.GetLConnectionConfig(wallJoinType, connectedWall);
            if (wallJoinType.IsTJoin())
                return config.TConnectionConfiguration.PickTConfig(connectedWall);
            if (wallJoinType.IsTButt())
                return config.FTConnectionConfiguration.PickConfig(connectedWall);
            if (wallJoinType == WallJoinType.VI)
                return config.VConnectionConfigurations.LInner?.PickConfig(connectedWall);
            if (wallJoinType == WallJoinType.V)
                return config.VConnectionConfigurations.LOuter?.PickConfig(connectedWall);
            if (wallJoinType == WallJoinType.VFI)
                return config.VConnectionConfigurations.VConnectionConfigFreeInner;
            if (wallJoinType == WallJoinType.VFE)
                return config.VConnectionConfigurations.VConnectionConfigFreeOuter;
            return config.GetFConnectionConfig(wallJoinType);
        }

        /// <summary>
        /// The width that the beams of the configuration's custom connection take along the frame (its left to
        /// right axis).
        /// </summary>
        public static void GetWallEndFramingSymbol(RotatableConnectionBase connectionConfig, Document doc,
            TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
            dimensionInLeftToRightAxis = connectionConfig.CustomConnection.Definition.Items
                .Where(x => x.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)
                .Sum(x => x.JoinItemDefinition.Count * x.JoinItemDefinition.Width);
        }
    }
}
