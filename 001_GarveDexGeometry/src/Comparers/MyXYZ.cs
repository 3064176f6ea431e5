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
                return 1;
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

        int IEqualityComparer.GetHashCode(Object bx)
        {
            return ((MyXYZ)bx).point.GetHashCode();
        }

    }
}
