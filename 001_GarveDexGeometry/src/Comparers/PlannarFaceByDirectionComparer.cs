/*
 * Orders planar faces by projecting their origins onto an unbound line through the origin along
 * the direction. If the vector between the two projections is almost equal to the direction, x
 * ranks first; otherwise it ranks second. Exceptions give 0.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class PlannarFaceByDirectionComparer : IComparer<PlanarFace>
    {
        private XYZ _direction;
        private Line _tstLine;
        public PlannarFaceByDirectionComparer(XYZ direction, Document doc, Transform t = null)
        {
            _direction = direction;
            // The direction is mapped back through the inverse transform, so it is expressed in
            // the faces' own coordinates.
            if(t != null) _direction = t.Inverse.OfVector(_direction);
            _tstLine = LineUtils.NewLineUnbound(XYZ.Zero, _direction);

        }

        public int Compare(PlanarFace x, PlanarFace y)
        {
            try
            {
                XYZ xPoint = ProjectionUtils.GetPointProjected(_tstLine, x.Origin);
                XYZ yPoint = ProjectionUtils.GetPointProjected(_tstLine, y.Origin);
                if (xPoint.IsAlmostEqualTo(yPoint)) return 0;
                if (VectorUtils.GetVector(xPoint, yPoint).IsAlmostEqualTo(_direction)) return -1;
                else return 1;
            }
            catch { }
            return 0;
        }

    }
}
