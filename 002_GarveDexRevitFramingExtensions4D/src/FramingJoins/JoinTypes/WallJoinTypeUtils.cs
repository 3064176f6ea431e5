namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class WallJoinTypeUtils
    {
        public static bool IsLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.L || joinType == WallJoinType.LI;
        }

        public static bool IsTJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.T;
        }

        public static bool IsVJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.V || joinType == WallJoinType.VI || joinType == WallJoinType.VFE ||
                   joinType == WallJoinType.VFI;
        }

        /// <summary>
        /// A free end: the frame ends there on its own, though a host may butt against it (T-butt, butt-L).
        /// </summary>
        public static bool IsFJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.F:
                case WallJoinType.FTS:
                case WallJoinType.FE:
                case WallJoinType.FS:
                case WallJoinType.FLI:
                case WallJoinType.FLE:
                case WallJoinType.FTI:
                case WallJoinType.FWS:
                case WallJoinType.FWE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The free end where the frame was split: its end (FE) or start (FS).
        /// </summary>
        public static bool IsFSplittedJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FE || joinType == WallJoinType.FS;
        }

        /// <summary>
        /// The free end that another host butts against with a T.
        /// </summary>
        public static bool IsTButt(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FTI;
        }

        /// <summary>
        /// The free end that another host butts against at an L corner.
        /// </summary>
        public static bool IsButtLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FLI || joinType == WallJoinType.FLE;
        }

        public static string GetCaption(this WallJoinType joinType)
        {
            return Ac.Mui.Localization.GetString("captionWallJoinType" + joinType);
        }

        public static string GetFreeJoinCaption(this WallJoinType joinType)
        {
            return GetCaption(joinType);
        }

        public static string GetVJoinCaption(this WallJoinType joinType)
        {
            return GetCaption(joinType);
        }
    }
}
