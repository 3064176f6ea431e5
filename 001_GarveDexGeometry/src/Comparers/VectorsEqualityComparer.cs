/*
 * Compares vectors either through VectorUtils.IsVectorsEqualAnySideByPointCompare or as points
 * with PointUtils, depending on the flag given at construction. It also formats vectors as text.
 */
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Geometry.Comparers
{
	public class VectorsEqualityComparer : IEqualityComparer<XYZ>
	{
        bool _anyDirection;
        public VectorsEqualityComparer(bool anyDirection)
        {
            _anyDirection = anyDirection;
        }
		public bool Equals(XYZ v1, XYZ v2)
		{
            if (_anyDirection)
                return VectorUtils.IsVectorsEqualAnySideByPointCompare(v1, v2, VectorUtils.DefaultTolerance);
            else
			    return PointUtils.IsTwoPointsEqualByDoubleComparison(v1, v2, PointUtils.DefaultTolerance);
		}

		public int GetHashCode(XYZ bx)
		{
			// Vectors equal within the tolerance may format differently, so all share one hash bucket.
			return 0;
		}

		public static string PointString(XYZ v, bool anyDirection)
		{
			// With anyDirection, each component prints as its absolute value, so (1,-2,0) and
			// (-1,2,0) both give (1,2,0). RealString keeps up to four decimals: 0.123456 gives
			// 0.1235 and 2.0 gives 2.
			return string.Format("({0},{1},{2})", 
                VectorsEqualityComparer.RealString(anyDirection? Math.Abs(v.X): v.X), 
                VectorsEqualityComparer.RealString(anyDirection ? Math.Abs(v.Y) : v.Y), 
                VectorsEqualityComparer.RealString(anyDirection ? Math.Abs(v.Z) : v.Z));
		}

		public static string RealString(double a)
		{
			return a.ToString("0.####");
		}
	}

}
