using System;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How an end of a wall (Wall0) meets another wall (Wall1): the kind of connection and the join type that each
    /// of them gets there.
    /// </summary>
    public class WallJoinInfo
    {
        private const double AngleTolerance = 1e-3;

        public WallConnectionType ConnectionType { get; set; }

        public Wall Wall0 { get; set; }

        /// <summary>
        /// The end of Wall0's location line (0 start, 1 end) at the join.
        /// </summary>
        public int Wall0End { get; set; }

        public Wall Wall1 { get; set; }

        public WallJoinType Wall0JoinType { get; set; }

        public WallJoinType Wall1JoinType { get; set; }

        public WallJoinType WallJoinType { get; set; }

        public WallJoinInfo CloneObject()
        {
            return (WallJoinInfo)MemberwiseClone();
        }

        /// <summary>
        /// The walls meet at another angle than 90 degrees: the corner joins become V joins.
        /// </summary>
        public void SetV()
        {
            Wall0JoinType = ToV(Wall0JoinType);
            Wall1JoinType = ToV(Wall1JoinType);
            WallJoinType = ToV(WallJoinType);
        }

        private static WallJoinType ToV(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.L:
                    return WallJoinType.V;
                case WallJoinType.LI:
                    return WallJoinType.VI;
                case WallJoinType.FLE:
                    return WallJoinType.VFE;
                case WallJoinType.FLI:
                    return WallJoinType.VFI;
                default:
                    return joinType;
            }
        }

        public static bool Is90DegreeConnection(WallJoinInfo joinInfo)
        {
            var angle = GetAngle(joinInfo);
            return angle.HasValue && Math.Abs(angle.Value - Math.PI / 2) < AngleTolerance;
        }

        /// <summary>
        /// The walls run in one line (or there is no second wall): there is no corner.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(WallJoinInfo joinInfo)
        {
            var angle = GetAngle(joinInfo);
            return !angle.HasValue || angle.Value < AngleTolerance || Math.PI - angle.Value < AngleTolerance;
        }

        private static double? GetAngle(WallJoinInfo joinInfo)
        {
            var direction0 = GetDirection(joinInfo?.Wall0);
            var direction1 = GetDirection(joinInfo?.Wall1);
            if (direction0 == null || direction1 == null)
                return null;
            return direction0.AngleTo(direction1);
        }

        private static XYZ GetDirection(Wall wall)
        {
            if (!((wall?.Location as LocationCurve)?.Curve is Curve curve))
                return null;
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }
    }
}
