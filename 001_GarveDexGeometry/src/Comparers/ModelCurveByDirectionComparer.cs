/*
 * Holds two comparers that order items by a curve midpoint along one direction: model curves by
 * their geometry curve, and elements by their location curve. Any exception makes the pair compare
 * as equal.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class ModelCurveByDirectionComparer : IComparer<ModelCurve>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public ModelCurveByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(ModelCurve x, ModelCurve y)
        {
            try
            {
                return _xyzComparer.Compare(CurveUtils.GetMiddlePointOfCurve(x.GeometryCurve), CurveUtils.GetMiddlePointOfCurve(y.GeometryCurve));
            }
            catch { }
            return 0;
        }
    }

    /// <summary>
    /// Accepts any Element and reads its location curve through LocationUtils, then compares the
    /// midpoints by the same rule as the model-curve comparer.
    /// </summary>
    public class FIByDirectionComparer : IComparer<Element>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public FIByDirectionComparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Element x, Element y)
        {
            try
            {
                return _xyzComparer.Compare(
                    CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(x)), 
                    CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(y)));
            }
            catch { }
            return 0;
        }
    }
}
