/*
 * Builds one point comparer from the direction and projection flag, then compares each pair of
 * curves by their middle points.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    /// <summary>
    /// Orders curves by their middle points along the direction.
    /// </summary>
    public class CurveByDirectionComparer : IComparer<Curve>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public CurveByDirectionComparer(XYZ direction, bool projectOnTestLine = false)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction, projectOnTestLine);
        }

        public int Compare(Curve x, Curve y)
        {
            try
            {
                // The middle point is taken at normalized parameter 0.5, so an arc is compared by
                // the point halfway along it.
                return _xyzComparer.Compare(CurveUtils.GetMiddlePointOfCurve(x), CurveUtils.GetMiddlePointOfCurve(y));
            }
            catch { }
            // Any exception from either curve or the comparer makes the pair count as equal.
            return 0;
        }
    }
}
