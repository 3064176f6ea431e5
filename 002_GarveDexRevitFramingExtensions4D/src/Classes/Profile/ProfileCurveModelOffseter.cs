/*
 * Moves the curves of an opening profile outward by separate top, bottom, left and right offsets,
 * then trims or extends side curves and top and bottom curves so they meet again at their corners.
 * OffsetProfileCurveModel first translates straight curves along the frame vectors. It then
 * orients the left and right curves along frameV.BottomToTop and, unless OnlyOffsetCurves is set,
 * rejoins the corners. Order matters, because the rejoin step writes the top corner into a side
 * curve's end 1 and the bottom corner into its end 0. Every step replaces curves in the model's
 * lists in place, and an exception inside a block is swallowed, leaving the curves it had not
 * reached unchanged.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile;

public static class ProfileCurveModelOffseter
{
	/// <summary>
	/// Mutates profileModel in place and returns nothing; callers read the adjusted curves back
	/// from the same model.
	/// </summary>
	public static void OffsetProfileCurveModel(ProfileCurveModel profileModel, OpeningOffsets offsetInfo, FrameVectorBase frameV)
	{
		OffsetProfile(profileModel, offsetInfo, frameV);
	}

	private static void OffsetProfile(ProfileCurveModel profileModel, OpeningOffsets offsetInfo, FrameVectorBase frameV)
	{
		OffsetAllProfileLines(profileModel, offsetInfo, frameV);
		// Must run between offsetting and rejoining so each side curve starts at the bottom and
		// ends at the top before its ends are replaced.
		FixLeftRightSideCurvesToGoUp(profileModel, frameV);
		// When OnlyOffsetCurves is true the curves are only moved, so corners may be left open or
		// overlapping.
		if (!offsetInfo.OnlyOffsetCurves)
		{
			ReconnectSidesWithTopBottom(profileModel);
		}
	}

	/// <summary>
	/// Left corners use TopCurves[0] and BottomCurves[0]; right corners use the last entries. Top
	/// curves keep end 1 on the left and end 0 on the right, so top and bottom curves are expected
	/// to run from left to right. An empty TopCurves or BottomCurves throws and silently abandons
	/// that side.
	/// </summary>
	public static void ReconnectSidesWithTopBottom(ProfileCurveModel profileModel)
	{
		// Fix left side joins
		try
		{
			for (int i = 0; i < profileModel.LeftSideCurves.Count; i++)
			{
				// Re-read on each pass, so with several left curves each one is joined to the top
				// and bottom curves as already trimmed by the previous one.
				Curve top = profileModel.TopCurves[0];
				Curve bottom = profileModel.BottomCurves[0];

				// Intersections are taken on unbounded copies, so an offset curve that no longer
				// reaches its neighbour can still be extended to meet it.
				Curve leftSideCurve = CurveUtils.MakeUnbound(profileModel.LeftSideCurves[i]);
				Curve topCurve = CurveUtils.MakeUnbound(top);
				Curve bottomCurve = CurveUtils.MakeUnbound(bottom);

				XYZ? leftTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(leftSideCurve, topCurve);
				if (leftTopIntersection != null)
				{
					// Keeps the side's end 0 and moves end 1 to the corner; e.g. a side from (0,0)
					// to (0,2.5) meeting a top line at y=3 becomes (0,0)-(0,3).
					profileModel.LeftSideCurves[i] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.LeftSideCurves[i], 0), leftTopIntersection, profileModel.LeftSideCurves[i]);
					profileModel.TopCurves[0] = ChangeCurve(leftTopIntersection, CurveUtils.GetEndPoint(profileModel.TopCurves[0], 1), profileModel.TopCurves[0]);
				}

				XYZ? leftBottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(leftSideCurve, bottomCurve);
				if (leftBottomIntersection != null)
				{
					// Reads end 1 from the curve just rebuilt above, so the top trim survives
					// while end 0 moves to the bottom corner.
					profileModel.LeftSideCurves[i] = ChangeCurve(leftBottomIntersection, CurveUtils.GetEndPoint(profileModel.LeftSideCurves[i], 1), profileModel.LeftSideCurves[i]);
					profileModel.BottomCurves[0] = ChangeCurve(leftBottomIntersection, CurveUtils.GetEndPoint(profileModel.BottomCurves[0], 1), profileModel.BottomCurves[0]);
				}
			}

			// With no left side curve, the first top and bottom curves are joined directly at
			// their own intersection, which exists only if they are not parallel.
			if (profileModel.LeftSideCurves.Count == 0)
			{
				Curve topCurve = CurveUtils.MakeUnbound(profileModel.TopCurves[0]);
				Curve bottomCurve = CurveUtils.MakeUnbound(profileModel.BottomCurves[0]);

				XYZ? leftBottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(topCurve, bottomCurve);
				if (leftBottomIntersection != null)
				{
					profileModel.BottomCurves[0] = ChangeCurve(leftBottomIntersection, CurveUtils.GetEndPoint(profileModel.BottomCurves[0], 1), profileModel.BottomCurves[0]);
					profileModel.TopCurves[0] = ChangeCurve(leftBottomIntersection, CurveUtils.GetEndPoint(profileModel.TopCurves[0], 1), profileModel.TopCurves[0]);
				}
			}
		}
		catch { }

		// Fix right side joins
		try
		{
			// Mirrors the left loop using the last top and bottom curves, moving their end 1 to
			// the corner instead of end 0.
			for (int i = 0; i < profileModel.RightSideCurves.Count; i++)
			{
				Curve top = profileModel.TopCurves[^1];
				Curve bottom = profileModel.BottomCurves[^1];

				Curve rightSideCurve = CurveUtils.MakeUnbound(profileModel.RightSideCurves[i]);
				Curve topCurve = CurveUtils.MakeUnbound(top);
				Curve bottomCurve = CurveUtils.MakeUnbound(bottom);

				XYZ? rightTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(rightSideCurve, topCurve);
				if (rightTopIntersection != null)
				{
					profileModel.RightSideCurves[i] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.RightSideCurves[i], 0), rightTopIntersection, profileModel.RightSideCurves[i]);
					profileModel.TopCurves[^1] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.TopCurves[^1], 0), rightTopIntersection, profileModel.TopCurves[^1]);
				}

				XYZ? rightBottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(rightSideCurve, bottomCurve);
				if (rightBottomIntersection != null)
				{
					profileModel.RightSideCurves[i] = ChangeCurve(rightBottomIntersection, CurveUtils.GetEndPoint(profileModel.RightSideCurves[i], 1), profileModel.RightSideCurves[i]);
					profileModel.BottomCurves[^1] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.BottomCurves[^1], 0), rightBottomIntersection, profileModel.BottomCurves[^1]);
				}
			}

			if (profileModel.RightSideCurves.Count == 0)
			{
				Curve topCurve = CurveUtils.MakeUnbound(profileModel.TopCurves[^1]);
				Curve bottomCurve = CurveUtils.MakeUnbound(profileModel.BottomCurves[^1]);

				XYZ? rightBottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(topCurve, bottomCurve);
				if (rightBottomIntersection != null)
				{
					profileModel.TopCurves[^1] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.TopCurves[^1], 0), rightBottomIntersection, profileModel.TopCurves[^1]);
					profileModel.BottomCurves[^1] = ChangeCurve(CurveUtils.GetEndPoint(profileModel.BottomCurves[^1], 0), rightBottomIntersection, profileModel.BottomCurves[^1]);
				}
			}
		}
		catch { }
	}

	/// <summary>
	/// Single-curve form of the left-corner join; the ref parameters hand the rebuilt curves back
	/// to the caller's variables. A null side means top and bottom share the corner directly.
	/// </summary>
	public static void ReconnectSidesWithTopBottomOnLeft(ref Curve side, ref Curve joinsOnTop, ref Curve joinsOnBottom)
	{
		try
		{
			if (side == null)
			{
				// Simple case: no side curve, connect top and bottom directly
				XYZ? pt = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(joinsOnTop), CurveUtils.MakeUnbound(joinsOnBottom));
				if (pt != null)
				{
					joinsOnBottom = ChangeCurve(pt, CurveUtils.GetEndPoint(joinsOnBottom, 1), joinsOnBottom);
					joinsOnTop = ChangeCurve(pt, CurveUtils.GetEndPoint(joinsOnTop, 1), joinsOnTop);
				}
				return;
			}

			Curve sideUnbound = CurveUtils.MakeUnbound(side);
			Curve topUnbound = CurveUtils.MakeUnbound(joinsOnTop);
			Curve bottomUnbound = CurveUtils.MakeUnbound(joinsOnBottom);

			XYZ? topIntersection = IntersectionUtils.GetCurvesIntersectionPoint(sideUnbound, topUnbound);
			if (topIntersection != null)
			{
				side = ChangeCurve(CurveUtils.GetEndPoint(side, 0), topIntersection, side);
				joinsOnTop = ChangeCurve(topIntersection, CurveUtils.GetEndPoint(joinsOnTop, 1), joinsOnTop);
			}

			XYZ? bottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(sideUnbound, bottomUnbound);
			if (bottomIntersection != null)
			{
				side = ChangeCurve(bottomIntersection, CurveUtils.GetEndPoint(side, 1), side);
				joinsOnBottom = ChangeCurve(bottomIntersection, CurveUtils.GetEndPoint(joinsOnBottom, 1), joinsOnBottom);
			}
		}
		catch { }
	}

	/// <summary>
	/// Right-hand counterpart: top and bottom keep their end 0 and have end 1 moved to the corner,
	/// while the side is handled as on the left.
	/// </summary>
	public static void ReconnectSidesWithTopBottomOnRight(ref Curve side, ref Curve joinsOnTop, ref Curve joinsOnBottom)
	{
		try
		{
			if (side == null)
			{
				// Simple case: no side curve, connect top and bottom directly
				XYZ? pt = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(joinsOnTop), CurveUtils.MakeUnbound(joinsOnBottom));
				if (pt != null)
				{
					joinsOnBottom = ChangeCurve(CurveUtils.GetEndPoint(joinsOnBottom, 0), pt, joinsOnBottom);
					joinsOnTop = ChangeCurve(CurveUtils.GetEndPoint(joinsOnTop, 0), pt, joinsOnTop);
				}
				return;
			}

			Curve sideUnbound = CurveUtils.MakeUnbound(side);
			Curve topUnbound = CurveUtils.MakeUnbound(joinsOnTop);
			Curve bottomUnbound = CurveUtils.MakeUnbound(joinsOnBottom);

			XYZ? topIntersection = IntersectionUtils.GetCurvesIntersectionPoint(sideUnbound, topUnbound);
			if (topIntersection != null)
			{
				side = ChangeCurve(CurveUtils.GetEndPoint(side, 0), topIntersection, side);
				joinsOnTop = ChangeCurve(CurveUtils.GetEndPoint(joinsOnTop, 0), topIntersection, joinsOnTop);
			}

			XYZ? bottomIntersection = IntersectionUtils.GetCurvesIntersectionPoint(sideUnbound, bottomUnbound);
			if (bottomIntersection != null)
			{
				side = ChangeCurve(bottomIntersection, CurveUtils.GetEndPoint(side, 1), side);
				joinsOnBottom = ChangeCurve(CurveUtils.GetEndPoint(joinsOnBottom, 0), bottomIntersection, joinsOnBottom);
			}
		}
		catch { }
	}

	/// <summary>
	/// An arc is rebuilt through its original midpoint so it keeps its bulge between the new ends.
	/// Any other curve type becomes a bound straight line between the two points.
	/// </summary>
	private static Curve ChangeCurve(XYZ? startPoint, XYZ? endPoint, Curve curve)
	{
		if (curve is Arc)
		{
			return CurveUtils.NewArc(startPoint, endPoint, CurveUtils.GetMiddlePointOfCurve(curve));
		}
		else
		{
			return LineUtils.NewLineBound(startPoint, endPoint);
		}
	}

	/// <summary>
	/// Each side is translated by its own offset: top along BottomToTop, bottom against it, left
	/// against LeftToRight, and right along it. A negative offset moves curves inward. Example:
	/// TopOffset 0.5 with BottomToTop (0,0,1) shifts a top line at z=3 to z=3.5.
	/// </summary>
	private static void OffsetAllProfileLines(
		ProfileCurveModel profileOfOpening,
		OpeningOffsets offsetInfo,
		FrameVectorBase frameV)
	{
		// Top offset
		try
		{
			Transform transform = Transform.CreateTranslation(frameV.BottomToTop * offsetInfo.TopOffset);
			for (int i = 0; i < profileOfOpening.TopCurves.Count; i++)
			{
				if (AllowToOffset(profileOfOpening.TopCurves[i]))
				{
					profileOfOpening.TopCurves[i] = profileOfOpening.TopCurves[i].CreateTransformed(transform);
				}
			}
		}
		catch { }

		// Bottom offset
		try
		{
			Transform transform = Transform.CreateTranslation(frameV.BottomToTop.Negate() * offsetInfo.BottomOffset);
			for (int i = 0; i < profileOfOpening.BottomCurves.Count; i++)
			{
				if (AllowToOffset(profileOfOpening.BottomCurves[i]))
				{
					profileOfOpening.BottomCurves[i] = profileOfOpening.BottomCurves[i].CreateTransformed(transform);
				}
			}
		}
		catch { }

		// Left offset
		try
		{
			Transform transform = Transform.CreateTranslation(frameV.LeftToRight.Negate() * offsetInfo.LeftOffset);
			for (int i = 0; i < profileOfOpening.LeftSideCurves.Count; i++)
			{
				if (AllowToOffset(profileOfOpening.LeftSideCurves[i]))
				{
					profileOfOpening.LeftSideCurves[i] = profileOfOpening.LeftSideCurves[i].CreateTransformed(transform);
				}
			}
		}
		catch { }

		// Right offset
		try
		{
			Transform transform = Transform.CreateTranslation(frameV.LeftToRight * offsetInfo.RightOffset);
			for (int i = 0; i < profileOfOpening.RightSideCurves.Count; i++)
			{
				if (AllowToOffset(profileOfOpening.RightSideCurves[i]))
				{
					profileOfOpening.RightSideCurves[i] = profileOfOpening.RightSideCurves[i].CreateTransformed(transform);
				}
			}
		}
		catch { }
	}

	/// <summary>
	/// Arcs are never translated, so an arched edge stays in place while its straight neighbours
	/// move; the rejoin step then extends or trims the lines to the arc.
	/// </summary>
	private static bool AllowToOffset(Curve curve)
	{
		return !(curve is Arc);
	}

	/// <summary>
	/// An exception here leaves the remaining side curves in their original direction, which the
	/// rejoin step then handles with swapped ends.
	/// </summary>
	private static void FixLeftRightSideCurvesToGoUp(ProfileCurveModel profileOfOpening, FrameVectorBase frameV)
	{
		try
		{
			for (int i = 0; i < profileOfOpening.LeftSideCurves.Count; i++)
			{
				profileOfOpening.LeftSideCurves[i] = CurveUtils.MakeCurveGoDirection(profileOfOpening.LeftSideCurves[i], frameV.BottomToTop);
			}

			for (int i = 0; i < profileOfOpening.RightSideCurves.Count; i++)
			{
				profileOfOpening.RightSideCurves[i] = CurveUtils.MakeCurveGoDirection(profileOfOpening.RightSideCurves[i], frameV.BottomToTop);
			}
		}
		catch { }
	}
}
