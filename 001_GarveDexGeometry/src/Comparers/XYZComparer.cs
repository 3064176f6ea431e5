/*
 * Orders points for non-generic sorts. Points almost equal count as equal, and others compare by
 * X, then Y, then Z.
 */
using Autodesk.Revit.DB;
using System.Collections;

namespace GarveDex.Geometry.Comparers
{
	public class XYZComparer : IComparer
	{
		int IComparer.Compare(object a, object b)
		{
            XYZ p = (XYZ)a;
            XYZ q = (XYZ)b;

			if (p.IsAlmostEqualTo(q))
			{
				return 0;
			}

			int c = p.X.CompareTo(q.X);
			if (c != 0)
			{
				return c;
			}

			c = p.Y.CompareTo(q.Y);
			if (c != 0)
			{
				return c;
			}

			return p.Z.CompareTo(q.Z);
		}
	}

}
