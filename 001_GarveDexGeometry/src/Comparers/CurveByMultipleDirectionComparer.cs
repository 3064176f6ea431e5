/*
 * Orders curves along a primary direction, with a secondary direction breaking ties. The first
 * comparer ranks start points with XYZ_ByMultipleDirectionComparer. The second takes the endpoint
 * of each curve that sorts first along the primary direction and, on a tie, compares curve
 * midpoints along the secondary direction. Both rethrow exceptions to the caller.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class CurveByMultipleDirectionComparer : IComparer<Curve>
    {
        private XYZ_ByMultipleDirectionComparer _xyzComparer;

        public CurveByMultipleDirectionComparer(XYZ direction, XYZ secondaryDirection, Document doc)
        {
            _xyzComparer = new XYZ_ByMultipleDirectionComparer(direction, secondaryDirection, doc);
        }

        public int Compare(Curve x, Curve y)
        {
            try
            {
                return _xyzComparer.Compare(CurveUtils.GetEndPoint(x, 0), CurveUtils.GetEndPoint(y, 0));
            }
            catch { throw; }
            return 0;
        }

    }

    public class CurveByMultipleDirectionComparerByNearestEndPoint : IComparer<Curve>
    {
        private XYZ _direction;
        private XYZ _secondaryDirection;

        public CurveByMultipleDirectionComparerByNearestEndPoint(XYZ direction, XYZ secondaryDirection, Document doc)
        {
            _direction = direction;
            _secondaryDirection = secondaryDirection;
        }

        public int Compare(Curve x, Curve y)
        {
            try
            {
                XYZ_ByDirectionComparer xyzComparer = (new XYZ_ByDirectionComparer(_direction));
                // Both endpoints are sorted, so curves drawn in opposite senses are compared by
                // the same end.
                var xPoints = new List<XYZ> { CurveUtils.GetEndPoint(x, 0), CurveUtils.GetEndPoint(x, 1) };
                var yPoints = new List<XYZ> { CurveUtils.GetEndPoint(y, 0), CurveUtils.GetEndPoint(y, 1) };

                xPoints.Sort(xyzComparer);
                yPoints.Sort(xyzComparer);

                // A zero result means the leading endpoints are level along the primary direction,
                // so the midpoints settle the order.
                int res = xyzComparer.Compare(xPoints.First(), yPoints.First());
                if (res == 0)
                {
                    var xyzComparerSecondary = new XYZ_ByDirectionComparer(_secondaryDirection);
                    return xyzComparerSecondary.Compare(CurveUtils.GetMiddlePointOfCurve(x), CurveUtils.GetMiddlePointOfCurve(y));
                }
                return res;
            }
            catch { throw; }
            return 0;
        }
    }
}    
