/*
 * Orders elements by their location curves, using CurveByDirectionComparer along one direction.
 * Any exception during lookup or comparison makes the pair compare as equal (0).
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{

    public class ElementByLocationLineComparer : IComparer<Element>
    {
        private CurveByDirectionComparer _xyzComparer;

        public ElementByLocationLineComparer(XYZ direction)
        {
            _xyzComparer = new CurveByDirectionComparer(direction, false);
        }

        public int Compare(Element x, Element y)
        {
            try
            {
                return _xyzComparer.Compare(LocationUtils.GetLocationCurveCurve(x), LocationUtils.GetLocationCurveCurve(y));
            }
            catch { }
            return 0;
        }
    }
}
