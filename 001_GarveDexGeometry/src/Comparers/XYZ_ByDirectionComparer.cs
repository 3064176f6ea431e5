/*
 * Orders points along one direction by the sign of the dot product between the direction and the
 * vector GetVector forms from the pair. Optionally, both points are first placed on an unbound
 * line along the direction.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities;

namespace GarveDex.Geometry.Comparers
{
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        private readonly Line _tstLine;
        private readonly bool _projectOnTestLine;
        public XYZ_ByDirectionComparer(XYZ direction, bool projectOnTestLine = false)
        {
            _projectOnTestLine = projectOnTestLine;
            _direction = direction;
            _tstLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);

        }

        public int Compare(XYZ x, XYZ y)
        {
            try
            {
                if (x == null || y == null) return 0;

                XYZ xPoint = _projectOnTestLine ? x.GetOnCurve(_tstLine) : x;
                XYZ yPoint = _projectOnTestLine? y.GetOnCurve(_tstLine) : y;

                XYZ v = xPoint.GetVector(yPoint);
                // A zero offset, or one perpendicular to the direction, ties at 0, as does a null
                // on either side at the start.
                if (VectorUtils.IsZero(v)) return 0;
                double d = v.DotProduct(_direction);
                if (d.IsZero()) return 0;
                if (d > 0)
                    return -1;
                else return 1;
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// True only for a result of 1, so ties and exceptions count as not greater.
        /// </summary>
        public bool IsGreater(XYZ x, XYZ y)
        {
            return Compare(x, y) == 1;
        }
    }
}
