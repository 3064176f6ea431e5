/*
 * Orders model lines by the midpoints of their geometry curves along one direction, using
 * XYZ_ByDirectionComparer. Any exception makes the pair compare as equal.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class ModelLineByDirectionComparer : IComparer<ModelLine>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public ModelLineByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(ModelLine x, ModelLine y)
        {
            try
            {
                return _xyzComparer.Compare(CurveUtils.GetMiddlePointOfCurve(x.GeometryCurve), CurveUtils.GetMiddlePointOfCurve(y.GeometryCurve));
            }
            catch { }
            return 0;
        }
    }
}
