/*
 * Orders edges by the midpoints of their curves along one direction, after first mapping both
 * midpoints through an optional shared transform. Exceptions are rethrown.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{ 

    public class EdgeByDirectionComparer : IComparer<Edge>
    {
        private XYZ_ByDirectionComparer _xyzComparer;
        private Transform t;

        /// <summary>
        /// With a transform t, both midpoints pass through t before the comparison, so the order
        /// follows the direction in t's target frame.
        /// </summary>
        public EdgeByDirectionComparer(XYZ direction, Document doc, Transform t = null)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
            this.t = t;
        }

        public int Compare(Edge x, Edge y)
        {
            try
            {
                if (t == null)
                {
                    return _xyzComparer.Compare(
                        CurveUtils.GetMiddlePointOfCurve(x.AsCurve()),
                        CurveUtils.GetMiddlePointOfCurve(y.AsCurve()));
                }
                else
                {
                    return _xyzComparer.Compare(
                        t.OfPoint(CurveUtils.GetMiddlePointOfCurve(x.AsCurve())),
                        t.OfPoint(CurveUtils.GetMiddlePointOfCurve(y.AsCurve())));
                }

             }
            catch { throw; }
            return 0;
        }

    }
}
