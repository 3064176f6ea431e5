/*
 * Orders points along three directions in turn. The first direction decides unless the pair is
 * coincident or level on it; then the second decides, then the third, through the chained
 * XYZ_ByMultipleDirectionComparer.
 */
using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Geometry.Comparers
{
    public class XYZ_ByTripleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        private readonly Line _tstLine;

        private readonly XYZ_ByMultipleDirectionComparer secondaryComaprer;

        public XYZ_ByTripleDirectionComparer(XYZ direction, XYZ secondaryDirection, XYZ thirdDirection, Document doc = null)
        {
            _direction = direction;
            _tstLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);
            this.secondaryComaprer = new XYZ_ByMultipleDirectionComparer(secondaryDirection, thirdDirection, doc);
        }

        public int Compare(XYZ x, XYZ y)
        {
            try
            {
                // For directions Z, X, Y with x=(0,0,0) and y=(3,0,0): d along Z is 0, so X
                // decides and the result is -1.
                XYZ v = new XYZ(y.X - x.X, y.Y - x.Y, y.Z - x.Z);
                v = v.Normalize();
                if (VectorUtils.IsZero(v)) return secondaryComaprer.Compare(x, y);
                double d = v.DotProduct(_direction);
                if (d.IsZero()) return secondaryComaprer.Compare(x, y);
                if (d > 0)
                    return -1;
                else return 1;

            }
            catch { }
            return 0;
        }

    }
}
