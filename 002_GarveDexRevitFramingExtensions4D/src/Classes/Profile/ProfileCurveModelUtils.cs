/*
 * Helpers for profile curve models. One builds a model by handing the layer profile and left
 * direction to WallsProfileManager. The other measures how far a set of curves extends along the
 * frame's two directions.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.ElementUtils.GeometryUtils;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile;

public static class ProfileCurveModelUtils
{
	public static ProfileCurveModel GetProfileCurveModel(FramingHost frameHost, HostObjectProfileInLayer hostObjectProfileInLayer, XYZ frameLeftDirection)
	{
		return WallsProfileManager.GetProfileCurveModel(hostObjectProfileInLayer, frameLeftDirection);
	}

	/// <summary>
	/// Collects the curves' points, finds the extreme ones in the frame, and measures width along
	/// BottomToTop and length along LeftToRight. Both outputs stay 0 only if a call throws before
	/// they are assigned.
	/// </summary>
	public static void GetProfileLengthAndWidth(System.Collections.Generic.List<Curve> frameCurves, FrameVectors frameVectors, out double length, out double width, bool isFrontFaceNegate = false)
	{
		width = 0;
		length = 0;

		MostDistantPointsInView mostDis = ElementGeometryBoundaryUtils.GetMostDistantPoints(LineUtils.GetPointsOfCurves(frameCurves), frameVectors.LeftToRight, frameVectors.BottomToTop);
		width = PointUtils.GetDistance(mostDis.Bottom, mostDis.Top, frameVectors.BottomToTop);
		length = PointUtils.GetDistance(mostDis.Left, mostDis.Right, frameVectors.LeftToRight);
	}
}
