/*
 * Orders lines by the positions of their midpoints along one direction, through
 * XYZ_ByDirectionComparer. Any exception makes the pair compare as equal.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{

    public class LineByDirectionComparer : IComparer<Line>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public LineByDirectionComparer(XYZ direction, Document doc = null)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Line x, Line y)
        {
            try
            {
                return _xyzComparer.Compare(CurveUtils.GetMiddlePointOfCurve(x), CurveUtils.GetMiddlePointOfCurve(y));
            }
            catch { }
            return 0;
        }
    }
}
