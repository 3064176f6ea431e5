/*
 * Wraps a point so it can be sorted and matched with a tolerance. Points almost equal to each
 * other rank 0, and others order by X, then Y, then Z. Both interfaces expect MyXYZ arguments, and
 * a cast fails otherwise.
 */
using Autodesk.Revit.DB;
using System.Collections;

namespace GarveDex.Geometry.Comparers
{
    public class MyXYZ : IComparable, IEqualityComparer
    {
        public XYZ point;

        public MyXYZ(XYZ _point)
        {
            point = _point;
        }
        public int CompareTo(Object obj)
        {
            var q = (MyXYZ)obj;

            if (q.point.IsAlmostEqualTo(point))
            {
                return 0;
            }
            else
            {
                int c = point.X.CompareTo(q.point.X);
                if (c == 0) c = point.Y.CompareTo(q.point.Y);
                if (c == 0) c = point.Z.CompareTo(q.point.Z);
                return c;
            }
        }

        bool IEqualityComparer.Equals(Object b1, Object b2)
        {
            var a = b1 as MyXYZ;
            var b = b2 as MyXYZ;
            if (a.point.IsAlmostEqualTo(b.point))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A constant hash keeps almost-equal points in one bucket, so hashed lookups fall back to
        /// Equals for every entry.
        /// </summary>
        int IEqualityComparer.GetHashCode(Object bx)
        {
            return 0;
        }

    }
}
