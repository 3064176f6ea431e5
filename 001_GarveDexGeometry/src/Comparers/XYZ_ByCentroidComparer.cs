/*
 * Orders two points by the sequence OrderPointsByArcCentroid gives them around a centroid, using a
 * normal and a start direction. Nulls sort first, and near-equal points tie.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities;

namespace GarveDex.Geometry.Comparers
{
    public class XYZ_ByCentroidComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        private readonly XYZ _centroid;
        private readonly XYZ _n;
        public XYZ_ByCentroidComparer(XYZ centroid, XYZ normal,  XYZ direction)
        {
            _centroid = centroid;
            _n = normal;
            _direction = direction;
        }

        public int Compare(XYZ x, XYZ y)
        {
            try
            {
                // Nulls are handled first, so later calls never see one; a null x ranks before any
                // point.
                if (x == null && y == null) return 0;
                else if (x == null && y != null) return -1;
                else if (x != null && y == null) return 1;

                if (x.ArePointsEqual(y, PointUtils.DefaultTolerance)) return 0;
                List<XYZ> ls = new List<XYZ> { x, y };
                var res = ls.OrderPointsByArcCentroid(_centroid, _n, _direction);
                // Points at one angle keep the order they are given in either way round: they rank equal.
                if (ReferenceEquals(res[0], new List<XYZ> { y, x }.OrderPointsByArcCentroid(_centroid, _n, _direction)[1])) return 0;
                // When the sorted pair ends with y, x came first and gets -1. Any exception gives
                // 0.
                if (res[1].ArePointsEqual(y, PointUtils.DefaultTolerance)) return -1;
                else return 1;

            }
            catch { }
            return 0;
        }

    }
}
