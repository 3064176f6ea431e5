using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Where one sheathing or paneling part lies in its wall: its extreme points, the joins of the wall's ends, the
    /// walls T-connected where the part starts and ends, and its layer (outer or inner side, first layer or not).
    /// The part settings of the configuration are looked up from it.
    /// </summary>
    public class PartJoinInfo
    {
        public Part Part { get; set; }

        public Wall PartStartConnectedTWall { get; set; }

        public Wall PartEndConnectedTWall { get; set; }

        public XYZ PartStartPoint { get; set; }

        public XYZ PartEndPoint { get; set; }

        public XYZ PartTopStartPoint { get; set; }

        public XYZ PartTopEndPoint { get; set; }

        public WallJoinInfo StartJoinInfo { get; set; }

        public WallJoinInfo EndJoinInfo { get; set; }

        public double WidthOfWall { get; set; }

        public double WidthOfLayer { get; set; }

        public bool IsFromCoreLayer { get; set; }

        public bool IsOuter { get; set; }

        public bool IsFirst { get; set; }

        /// <summary>
        /// The joins as the part meets them: an end of the part that meets a T-connected wall has a T join with that
        /// wall, whatever the join at the wall's end.
        /// </summary>
        public void RecalculateJoinInfo()
        {
            SetTJoin(StartJoinInfo, PartStartConnectedTWall);
            SetTJoin(EndJoinInfo, PartEndConnectedTWall);
        }

        private static void SetTJoin(WallJoinInfo joinInfo, Wall tConnectedWall)
        {
            if (joinInfo == null || tConnectedWall == null)
                return;
            joinInfo.Wall1 = tConnectedWall;
            joinInfo.Wall0JoinType = WallJoinType.T;
            joinInfo.WallJoinType = WallJoinType.T;
        }
    }
}
