/*
 * Orders edges by their midpoints, each moved by the edge's optional transform. Three directions
 * decide in turn, and each later direction only decides pairs that tie on the earlier ones.
 * Exceptions are rethrown.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.Geometry.Comparers
{
    public class EdgeAndTransfomByTripleDirectionComparer : IComparer<EdgeAndTransfom>
    {
        private XYZ_ByTripleDirectionComparer _xyzComparer;

        public EdgeAndTransfomByTripleDirectionComparer(XYZ direction, XYZ secondaryDirection, XYZ thirdDirection)
        {
            _xyzComparer = new XYZ_ByTripleDirectionComparer(direction, secondaryDirection, thirdDirection);
        }

        public int Compare(EdgeAndTransfom x, EdgeAndTransfom y)
        {
            try
            {
                XYZ xPoint = CurveUtils.GetMiddlePointOfCurve(x.Edge.AsCurve());
                XYZ yPoint = CurveUtils.GetMiddlePointOfCurve(y.Edge.AsCurve());
                // Each item applies its own transform, so edges with different transforms are
                // compared in a common frame.
                if (x.T != null) xPoint = x.T.OfPoint(xPoint);
                if (y.T != null) yPoint = y.T.OfPoint(yPoint);

                return _xyzComparer.Compare(xPoint, yPoint);
            }
            catch { throw; }
            return 0;
        }

    }
}
