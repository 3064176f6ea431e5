using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public static class FrameEndsCalculator
    {
        /// <summary>
        /// An end where the frame was split (FS, FE) that the frame's settings configure no connection for is
        /// wrong: it is flipped to the opposite split join, when that one has a connection, and takes its end type
        /// and connection.
        /// </summary>
        public static void FlipFsplitedJoinsIfNeeded(TotalFrame frame, Document doc)
        {
            var config = frame?.DefaultFrameInfo?.DefaultWallFrame;
            if (config == null || frame.SideSegments == null)
                return;

            foreach (var side in frame.SideSegments)
            {
                if (side == null || !side.JoinType.IsFSplittedJoin() || side.ConnectionConfig != null)
                    continue;

                var opposite = side.JoinType == WallJoinType.FS ? WallJoinType.FE : WallJoinType.FS;
                var oppositeConfig = config.GetFConnectionConfig(opposite);
                if (oppositeConfig == null)
                    continue;

                side.JoinType = opposite;
                side.EndType = config.GetFrameEndType(opposite);
                side.ConnectionConfig = oppositeConfig;
                side.IsFSplitedEndAndFlippedToOpposite = true;
            }
        }
    }
}
