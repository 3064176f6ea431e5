using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
	public class XYZEqualityComparer : IEqualityComparer<XYZ>
	{
		public bool Equals(XYZ b1, XYZ b2)
		{
			return PointUtils.IsTwoPointsEqualByDoubleComparison(b1, b2, PointUtils.DefaultTolerance);
		}

		public int GetHashCode(XYZ bx)
		{
			// Points equal within the tolerance may format differently, so all share one hash bucket.
			return 0;
		}

		public static string PointString(XYZ p)
		{
			return string.Format("({0},{1},{2})", XYZEqualityComparer.RealString(p.X), XYZEqualityComparer.RealString(p.Y), XYZEqualityComparer.RealString(p.Z));
		}

		public static string RealString(double a)
		{
			return a.ToString("0.####");
		}
	}

}
