/*
 * Orders points along a primary direction and hands pairs that tie on it to an
 * XYZ_ByDirectionComparer on a secondary direction.
 */
using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Geometry.Comparers
{
    public class XYZ_ByMultipleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;
        internal XYZ Direction { get { return _direction; } }

        private readonly Line _tstLine;

        private readonly XYZ_ByDirectionComparer secondaryComaprer;

        public XYZ_ByMultipleDirectionComparer(XYZ direction, XYZ secondaryDirection, Document doc = null)
        {
            _direction = direction;
            _tstLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);
            this.secondaryComaprer = new XYZ_ByDirectionComparer(secondaryDirection);
        }

        public int Compare(XYZ x, XYZ y)
        {
            try
            {
                // For direction (1,0,0), x=(0,0,0) and y=(2,5,0): v=(2,5,0)/√29 and d=2/√29>0, so
                // x ranks first with -1.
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
            // A null argument throws inside the try and ends here, comparing as 0.
            return 0;
        }

    }
}
