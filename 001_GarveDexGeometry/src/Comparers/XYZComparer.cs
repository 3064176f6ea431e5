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

			return 1;
		}
	}

}
