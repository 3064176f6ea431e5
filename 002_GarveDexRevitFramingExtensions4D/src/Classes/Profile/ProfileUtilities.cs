/*
 * Finds the curve endpoint of a profile nearest to a given point, first moving the point to the
 * profile's lowest Z when requested.
 */
using GarveDex.Geometry;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile;

public class ProfileUtilities
{
	public static XYZ? GetClosestPoint(CurveArray profile, XYZ? point, bool recalulateZByProfile = true)
	{
		if (recalulateZByProfile)
		{
			//recalculate point
			double zF = CurveArrayUtils.FindSmallestZ(profile);
			point = PointUtils.GetXYZWithZ(point, zF);
		}

		double minDistance = double.MaxValue;
		XYZ? closestPoint = point;
		double currDistance = 0;

		// Only curve endpoints are compared, and ties keep the first found. If the profile is
		// empty or every curve throws, the possibly Z-adjusted input point is returned.
		foreach (Curve curve in profile)
		{
			try
			{
				currDistance = CurveUtils.GetEndPoint(curve, 0).DistanceTo(point);
				if (currDistance < minDistance)
				{
					minDistance = currDistance;
					closestPoint = CurveUtils.GetEndPoint(curve, 0);
				}

				currDistance = CurveUtils.GetEndPoint(curve, 1).DistanceTo(point);
				if (currDistance < minDistance)
				{
					minDistance = currDistance;
					closestPoint = CurveUtils.GetEndPoint(curve, 1);
				}
			}
			catch { }
		}

		return closestPoint;
	}
}
