using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a wall's end meets the other walls of the document.
    /// </summary>
    public static class WallCoreConnectionUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The join at the wall's end (<paramref name="vertexIndex"/> of its location curve): a corner where another
        /// wall's end stands there, a face connection where another wall runs through it, else a free end.
        /// </summary>
        public static WallJoinInfo GetWallJoinTypeExtendedRefactored(Document doc, Wall wall, Wall otherWall, int vertexIndex, int layerIndex)
        {
            var info = new WallJoinInfo
            {
                Wall0 = wall, Wall0End = vertexIndex, ConnectionType = WallConnectionType.Unconnected,
                Wall0JoinType = WallJoinType.F, Wall1JoinType = WallJoinType.F, WallJoinType = WallJoinType.F
            };
            if (!((wall.Location as LocationCurve)?.Curve is Curve curve))
            {
                return info;
            }
            var point = curve.GetEndPoint(vertexIndex);
            foreach (var other in new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Where(x => x.Id != wall.Id && (otherWall == null || x.Id == otherWall.Id)))
            {
                if (!((other.Location as LocationCurve)?.Curve is Curve otherCurve))
                {
                    continue;
                }
                if (otherCurve.GetEndPoint(0).DistanceTo(point) < Tolerance || otherCurve.GetEndPoint(1).DistanceTo(point) < Tolerance)
                {
                    info.Wall1 = other;
                    info.ConnectionType = WallConnectionType.CornerOrLShape;
                    info.Wall0JoinType = info.Wall1JoinType = info.WallJoinType = WallJoinType.L;
                    return info;
                }
                if (otherCurve.Distance(point) < Tolerance)
                {
                    info.Wall1 = other;
                    info.ConnectionType = WallConnectionType.FaceConnection;
                    info.Wall0JoinType = info.WallJoinType = WallJoinType.FTI;
                    info.Wall1JoinType = WallJoinType.T;
                    return info;
                }
            }
            return info;
        }
    }
}
