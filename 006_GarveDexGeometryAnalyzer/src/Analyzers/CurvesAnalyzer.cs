/*
 * Orders and groups Revit curve lists into chains and loops by matching end points within a
 * tolerance. Most methods repeat one step: find an unused curve that shares the chain's current
 * end, turn it so it starts there, append it and rescan from the first curve. The
 * clockwise-ordering methods choose the start point as the first point after sorting by
 * bottomToTop and then leftToRight. They pick the first curve by its angle to bottomToTop and then
 * follow connections; the gap variant jumps to the nearest unused curve when nothing touches the
 * chain's end. The contour tracers feed FindCurvesBetween and the loop enumerators, which take out
 * each traced loop's curves and trace again. Some methods change the caller's list, and many catch
 * every exception and return what they have built so far.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.Extensions;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;

namespace GarveDex.GeometryAnalyzer.Analyzers
{
	public static class CurvesAnalyzer
	{
		/// <summary>
		/// Walks from startPoint through profileCurves, removing each curve it takes from the
		/// caller's list, which is why the walk must end. It stops after the first taken curve that
		/// connects to any endSide curve (that curve is included), or when no curve ends at the
		/// current point.
		/// </summary>
		public static List<Curve> SearchForCurvesFromPointTillSideCurves(List<Curve> profileCurves,XYZ startPoint, List<Curve> endSide)
		{
			var searchedCurves = new List<Curve>();
			var loop = true;
			while(loop)
			{
				var connectedC = profileCurves.GetCurveByEndPointEqualToPoint(startPoint, GeometryConfig.DefaultTolerance);

				if( connectedC != null)
				{
					// Removes every curve equal to the found one, not only that instance, so
					// duplicates cannot be picked up later.
					profileCurves.RemoveAll(x=>x.IsCurvesEqual(connectedC, GeometryConfig.DefaultTolerance));
					searchedCurves.Add(connectedC);

					if (endSide.Any(x => connectedC.AreConnected(x, GeometryConfig.DefaultTolerance)))
					{
						loop = false;
						break;
					}

					// Moves on from the far end: if end 0 of connectedC equals the current point
					// the walk continues from end 1, otherwise from end 0.
					startPoint = CurveUtils.GetEndPoint(connectedC, 0).IsTwoPointsEqualByDoubleComparison(startPoint, GeometryConfig.DefaultTolerance)? CurveUtils.GetEndPoint(connectedC, 1):CurveUtils.GetEndPoint(connectedC, 0);
					
				}
				else
				{
					loop = false;
					break;
				}

			}

			return searchedCurves;
		}
		
		#region Close Loop
		
		/// <summary>
		/// Make curves go clockwise starting from lowest & most left Point
		/// if arc then orient it
		/// </summary>
		public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(this List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double curvesTolerance = GeometryConfig.DefaultTolerance, bool loopIsNotClosed = false, Document doc = null)
		{

			List<Curve> orderedCurves = new List<Curve>();
			XYZ leftLp;

			try
			{
				var points = curves.GetAllPoints().SortPointsByMultipleDirections(bottomToTop, leftToRight);

				leftLp = points.FirstOrDefault();
				// This normal is used only for the arc direction test; for example leftToRight = X
				// and bottomToTop = Y give Z.
				var normal = leftToRight.GetCrossProduct(bottomToTop);
				var curvesSharedWithLplist = curves.GetCurvesWithEndPoint(leftLp, curvesTolerance);
				// Overcome the low-left point being equal to a point between 2 curves but not to curve end points
				try
				{
					// For an open chain the lowest-left point may be an inner joint shared by two
					// curves. In that case the sorted points are scanned for the first point that
					// ends exactly one curve, and that point is used as the chain's free end.
					if (loopIsNotClosed && curvesSharedWithLplist.Count > 1)
					{
						foreach (var pt in points)
						{
							var curvesSharedWithLplist2 = curves.GetCurvesWithEndPoint(pt, curvesTolerance);
							if (curvesSharedWithLplist2.Count == 1)
							{
								leftLp = pt;
								curvesSharedWithLplist = curvesSharedWithLplist2;
								break;
							}
						}
					}
				}
				catch
				{

				}
				if (!CollectionUtils.IsNullOrEmptyIList(curvesSharedWithLplist))
				{
					Curve firstCurve = null;

					if (curvesSharedWithLplist.Count > 1)
					{
						// When several curves meet at the start point, the one with the smallest
						// GetMinAngle between its direction leaving leftLp and bottomToTop is
						// chosen.
						firstCurve = curvesSharedWithLplist.OrderBy(x => VectorUtils.GetVectorFromPoint(x, leftLp, true).GetMinAngle(bottomToTop)).FirstOrDefault();
					}
					else
					{
						firstCurve = curvesSharedWithLplist[0];
					}

					Curve moveCurve = null;

					// An arc is reversed unless IsArcClocwise is true about normal. A line is
					// turned so that it runs away from leftLp.
					if ((firstCurve as Arc) != null)
					{
						if (!(firstCurve as Arc).IsArcClocwise(normal, doc))
						{
							moveCurve = firstCurve.CreateReversed();
						}
						else
						{
							moveCurve = (firstCurve as Arc);
						}
					}
					else
					{
						moveCurve = firstCurve.MakeCurveGoDirection(VectorUtils.GetVectorFromPoint(firstCurve, leftLp, true));
					}

					orderedCurves.Add(moveCurve);
					var connectionPoint = moveCurve.GetEndPoint(1);


					// After each append, i is set to -1 so the next pass starts again at index 0.
					// The walk ends after a full pass adds no curve, and it can take a number of
					// passes up to the curve count.
					for (int i = 0; i < curves.Count; i++)
					{
						if (!orderedCurves.Any(x => curves[i].AreEqualInAnyDirection(x, curvesTolerance)))
						{
							// firstCurve always holds the last appended curve. A candidate is
							// accepted only if its connection with that curve is the chain's
							// current end, not the other end of the last curve.
							var xYZ = firstCurve.GetConnectionPoint(curves[i], curvesTolerance);
							if (xYZ != null &&connectionPoint.IsTwoPointsEqualByDoubleComparison(xYZ, curvesTolerance))
							{
								var moveCrv = curves[i].StartCurvePromPoint(connectionPoint, curvesTolerance);
								connectionPoint = moveCrv.GetEndPoint(1);
								orderedCurves.Add(moveCrv);
								firstCurve = moveCrv;
								i = -1;
							}
							else if ((xYZ != null) && curves.Count == 2)
							{
								if (curves.All(x => (x as Arc) != null))
								{
									xYZ = new List<Curve>() { curves[i] }.GetPointsOfCurves(false, false, false, false).Find(x => !(x.IsTwoPointsEqualByDoubleComparison(xYZ, curvesTolerance)));
									if (xYZ != null && connectionPoint.IsTwoPointsEqualByDoubleComparison(xYZ, curvesTolerance))
									{
										var moveCrv = curves[i].StartCurvePromPoint(connectionPoint, curvesTolerance);
										connectionPoint = moveCrv.GetEndPoint(1);
										orderedCurves.Add(moveCrv);
										firstCurve = moveCrv;
										i = -1;
									}
								}
							}
						}
					}
				}
			}
			catch
			{

			}

			// If an exception occurs, the curves ordered so far are returned, and an empty list is
			// returned if it happens before the first curve.
			return orderedCurves;
		}

		#endregion

		#region Contour Loop Old

		/// <summary>
		/// Drops curves parallel to primaryDir within 0.01. If every curve is parallel, it falls
		/// back to a copy of all curves, sorts them with the nearest-end-point comparer and returns
		/// the first. An empty input throws from First.
		/// </summary>
		public static Curve FindCurveByTwoDirectionsNotParallelToPrimaryDirection(Document doc, List<Curve> curves, XYZ primaryDir, XYZ secondaryDir)
		{
			var list = curves.FindAll(x => !x.AreParallel(primaryDir, 0.01));

			if (list.IsNullOrEmptyIList())
			{
				list = curves.Select(x => x).ToList();
			}

			var comparer = new CurveByMultipleDirectionComparerByNearestEndPoint(primaryDir, secondaryDir, doc);
			list.Sort(comparer);
		
			return list.First();		
		}

		#endregion

		#region Loops and Contours

		/// <summary>
		/// Runs the single-list overload on each sublist and concatenates the hits. Empty or null
		/// results are skipped.
		/// </summary>
		public static List<Curve> FindCurvesOnCurves(List<Curve> contourLoop, List<List<Curve>> list)
		{
			var loop = new List<Curve>();

			try
			{
				foreach (var curves in list)
				{
					var curves2 = FindCurvesOnCurves(contourLoop, curves);

					if (!curves2.IsNullOrEmptyIList())
					{
						loop.AddRange(curves2);
					}
				}

			}
			catch
			{

			}

			return loop;
		}

		public static List<Curve> FindCurvesOnCurves(List<Curve> contourLoop, List<Curve> curves)
		{
			try
			{
				// Keeps the curves that lie on any contour curve within 0.001. Unlike the list
				// overload, this returns null when an exception is caught.
				return curves.FindAll(c => contourLoop.Any(x => c.IsOnCurve(x, 0.001)));
			}
			catch
			{

			}

			return null;
		}
		
		/// <summary>
		/// Orders sideCurves along the first side curve's direction and looks for breaks between
		/// neighbours. At each break it traces a contour from the curve that ends at the break's
		/// second point along that direction. Traced curves are removed from the working copy so a
		/// later break cannot collect them again. An empty sideCurves throws on index 0, which is
		/// caught, and the result is an empty list.
		/// </summary>
		public static List<Curve> FindCurvesBetween(List<Curve> sideCurves, List<Curve> curves, double curvesTolerance = GeometryConfig.DefaultTolerance)
		{
			var curvesBetween = new List<Curve>();
			try
			{
				var curves2 = curves.Select(x => x).ToList();
				var vector = sideCurves[0].GetVectorOfCurve();
				var dirSideCurves = sideCurves.OrderCurvesByDirection(vector, false);

				if (!dirSideCurves.IsNullOrEmptyIList())
				{
					for (int i = 0; i < dirSideCurves.Count - 1; i++)
					{

						if (!dirSideCurves[i].AreConnected(dirSideCurves[i + 1], curvesTolerance))
						{
							// Gathers the end points of the two unconnected neighbours, sorted
							// along vector, and endPoints[1] is then taken as the break's second
							// point.
							var endPoints = CurveUtils.GetEndPoints(new List<Curve>() { dirSideCurves[i], dirSideCurves[i + 1] }, true);
							endPoints = endPoints.SortPointsInDirection(vector);

							var firstCurve = curves2.GetCurveByEndPointEqualToPoint(endPoints[1], curvesTolerance);

							if (firstCurve != null)
							{
								var contourLoop = firstCurve.FindContourLoop(curves2,curvesTolerance);
								if(!contourLoop.IsNullOrEmptyIList())
								{
									curvesBetween.AddRange(contourLoop);
									curves2.RemoveAll(x => curvesBetween.Any(c=>c.AreEqualInAnyDirection(x,curvesTolerance)));
								}
								
							}
						}
					}
				}
			}
			catch
			{

			}
			
			return curvesBetween;
		}

		#region Find Contour

		/// <summary>
		/// Find all Connected Curves at His 2nd end Point
		/// </summary>
		public static List<Curve> FindContourLoop(this Curve firstCurve, List<Curve> curves, double tolerance = 0.001, Document doc = null)
		{
			// Clones firstCurve, and if no other curve touches its end 1 the clone is reversed so
			// the trace leaves from the end that has a neighbour. It then rescans from index 0
			// after each append and stops when a full pass adds nothing.
			var contour = new List<Curve>();
			var endPoint = firstCurve.EndPoint(1);
			var curvesWithEndPoint = curves.GetCurvesWithEndPoint(endPoint, tolerance);

			if (curvesWithEndPoint.IsNotEmpty())
			{
				// firstCurve itself is among the curves at its own end, so it and its equals are
				// removed before testing for neighbours.
				curvesWithEndPoint.RemoveAll(x => x.IsCurvesEqual(firstCurve, tolerance));
			}

			var shiftedCurve = firstCurve.Clone();
			if (curvesWithEndPoint.IsEmpty())
			{
				shiftedCurve = shiftedCurve.CreateReversed();
				endPoint = shiftedCurve.EndPoint(1);
			}
			var firstShiftedCurve = shiftedCurve;

			contour.Add(shiftedCurve);
			for (int i = 0; i < curves.Count; i++)
			{
				if (!contour.Any(x => curves[i].AreEqualInAnyDirection(x, tolerance)))
				{
					var connectionPoint = firstShiftedCurve.GetConnectionPoint(curves[i], tolerance);

					if (connectionPoint != null)
					{
						var copyShf = curves[i].Clone();

						// A candidate that ends at the connection is reversed so every appended
						// curve starts where the previous one ended.
						if (copyShf.IndexOfEndPoint(connectionPoint, tolerance) == 1)
						{
							copyShf = copyShf.CreateReversed();
						}

						// Two arcs that already close a loop together end the trace at once.
						if ((firstShiftedCurve as Arc) != null && (copyShf as Arc) != null)
						{
							if (new List<Curve> { firstShiftedCurve, copyShf }.IsClosedLoop(tolerance))
							{
								contour.Add(copyShf);
								break;
							}
						}

						if (endPoint.ArePointsEqual(connectionPoint, tolerance))
						{
							var newPTs = new List<Curve> { copyShf }.GetPointsOfCurves(false, false, false, false);
							// The new running end is the appended curve's point that differs from
							// the old end.
							endPoint = newPTs.Find(x => x.ArePointsNotEqual(endPoint, tolerance));
							contour.Add(copyShf);
							firstShiftedCurve = copyShf;
							i = -1;
						}
					}
				}
			}
	
			return contour;
		}


		/// <summary>
		/// Find all Connected Curves at His 2nd end Point .. It searches for the curve with minmum angle difference with its direction at this point
		/// </summary>
		public static List<Curve> FindContourLoop(this Curve firstCurve, List<Curve> curves, XYZ normal, bool reverseFirstCurve = true, double tolerance = 0.001, Document doc = null)
		{
			// At each vertex, among unused curves touching it, this method takes the one with the
			// smallest angle about normal from its outgoing direction to the previous curve's
			// direction. It stops on returning to the start point or at a dead end.
			var contour = new List<Curve>();
			var curve = firstCurve.Clone();
			contour.Add(curve);
			var startCurvePoint = curve.EndPoint(0);

			while (true)
			{
				var endPoint = curve.EndPoint(1);
				
				if(endPoint.ArePointsEqual(startCurvePoint, GeometryConfig.DefaultTolerance))
				{
					break;
				}

				var curvesWithEndPoint = curves.GetCurvesWithEndPoint(endPoint, tolerance);
				curvesWithEndPoint?.RemoveAll(x => contour.Any(c => c.AreEqualInAnyDirection(x, GeometryConfig.DefaultTolerance)));

				if (curvesWithEndPoint.IsEmpty())
				{
					break;
				}

				var vectorOfLastBeforeEnd = curve.GetVectorFromPoint(endPoint, true);
				Curve curveWithMinAngle = null;
				var minAngle = double.MaxValue;

				foreach (var xCurve in curvesWithEndPoint)
				{
					var vectOfCurve = xCurve.GetVectorFromPoint(endPoint, true);
					var angle = vectOfCurve.AngleOnPlaneTo(vectorOfLastBeforeEnd,normal);

					// Parallel directions are given exactly π, which overrides the value
					// AngleOnPlaneTo returned.
					if (vectorOfLastBeforeEnd.IsParallel(vectOfCurve))
					{
						angle = Math.PI;
					}

					// The check is "not greater", so among equal angles the later curve in the
					// list wins.
					if (DoubleUtilities.IsMoreAndNotEqual(angle, minAngle) == false)
					{
						minAngle = angle;
						curveWithMinAngle = xCurve.Clone();
					}
				}

				// The chosen curve is reversed if needed so that it starts at the vertex.
				if (curveWithMinAngle.IndexOfEndPoint(endPoint, tolerance) == 1)
				{
					curveWithMinAngle = curveWithMinAngle.CreateReversed();
				}

				contour.Add(curveWithMinAngle);
				curve = curveWithMinAngle;
			}

			// The reversed retry passes false here, so at most one retry happens.
			if (reverseFirstCurve == false)
			{
				return contour;
			}

            // If the contour cannot form a CurveLoop, or it runs counterclockwise about normal, it
            // is traced again from the reversed first curve.
            CurveLoop cl = contour.TryToCreateCurveLoop();

            if (cl is null)
            {
                return FindContourLoop(firstCurve.Clone().CreateReversed(), curves, normal, false, tolerance, doc);
            }

            if (cl.IsCounterclockwise(normal))
			{
				return FindContourLoop(firstCurve.Clone().CreateReversed(), curves, normal, false, tolerance, doc);
			}
			return contour;
		}

		#endregion

		/// <summary>
		/// Traces a loop from the first remaining curve with the tolerance-only tracer, adds it to
		/// loops, and recurses on the curves not in that loop. Recursion stops when no curves
		/// remain or a trace gives nothing. Exceptions end it silently.
		/// </summary>
		public static void FindAllPossibleLoops(List<Curve> curves, ref List<List<Curve>> loops)
		{
			List<Curve> newLoop = null;
			
			try
			{
				if (curves.IsNotEmpty())
				{
					newLoop = FindContourLoop(curves[0], curves);
				}

				if (newLoop.IsNotEmpty())
				{
					loops.Add(newLoop);
					FindAllPossibleLoops(curves.FindAll(c => !newLoop.Any(l => l.AreEqualInAnyDirection(c, GeometryConfig.DefaultTolerance))), ref loops);
				}
			}
			catch
			{

			}
		}
		

		/// <summary>
		/// Removes each found loop's curves from the caller's list. The loop ends when a trace is
		/// empty or covers as many curves as remain. An empty input throws on curves[0], and this
		/// is not caught.
		/// </summary>
		public static List<List<Curve>> FindAllPossibleContourLoops(List<Curve> curves)
		{
			var loops = new List<List<Curve>>();
			var loop = true;

			while (loop)
			{
				var newLoop = FindContourLoop(curves[0], curves);

				if (newLoop.IsEmpty())
				{
					loop = false;
					break;
				}

				loops.Add(newLoop);

				if (curves.Count != newLoop.Count)
				{

					curves.RemoveAll(x => newLoop.Any(y => x.AreEqualInAnyDirection(y, GeometryConfig.DefaultTolerance)));
				}
				else
				{
					loop = false;
					break;
				}
			}

			return loops;
		}

		/// <summary>
		/// The same as : MakeCurvesGoClockwiseByLowestLeftPoint but it tried to close gaps
		/// </summary>
		public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double curvesTolerance = GeometryConfig.DefaultTolerance, bool loopIsNotClosed = false)
		{
			
			var orderedCurves = new List<Curve>();

			try
			{
				var points = curves.GetAllPoints();
				var normal = leftToRight.GetCrossProduct(bottomToTop);
				var sortedPoints = points.SortPointsByMultipleDirections(bottomToTop, leftToRight);
				var leftLP= sortedPoints.FirstOrDefault();
				var curvesSharedWithLplist = curves.GetCurvesWithEndPoint(leftLP, curvesTolerance);
				// Overcome the low-left point being equal to a point between 2 curves but not to curve end points
				try
				{
					if (loopIsNotClosed && curvesSharedWithLplist.Count > 1)
					{
						foreach (var pt in sortedPoints)
						{
							var curvesSharedWithLplist2 = curves.GetCurvesWithEndPoint(pt, curvesTolerance);
							if (curvesSharedWithLplist2.Count == 1)
							{
								leftLP = pt;
								curvesSharedWithLplist = curvesSharedWithLplist2;
								break;
							}
						}
					}
				}
				catch
				{

				}
				if (curvesSharedWithLplist.IsNullOrEmptyIList() ==false)
                {
					Curve firstCurve = null;

					if (curvesSharedWithLplist.Count > 1)
					{
						firstCurve = curvesSharedWithLplist.OrderBy(x => VectorUtils.GetVectorFromPoint(x, leftLP, true).GetMinAngle(bottomToTop)).FirstOrDefault();
					}
					else
					{
						firstCurve = curvesSharedWithLplist[0];
					}

					Curve moveCurve = null;

					if ((firstCurve as Arc) != null)
					{
						if (!(firstCurve as Arc).IsArcClocwise(normal, doc))
						{
							moveCurve = firstCurve.CreateReversed();
						}
						else
						{
							moveCurve = (firstCurve as Arc);
						}
					}
					else
					{
						moveCurve = firstCurve.MakeCurveGoDirection(VectorUtils.GetVectorFromPoint(firstCurve, leftLP, true));
					}

					orderedCurves.Add(moveCurve);

					// nextPoint is taken from the unreversed firstCurve: it is whichever of its
					// points differs from leftLP.
					var nextPoint = firstCurve.GetCurvePoints(false, false).Find(p => !p.IsTwoPointsEqualByDoubleComparison(leftLP, curvesTolerance));

					for (int i = 0; i < curves.Count; i++)
					{
						// Takes the first unused curve that touches nextPoint and starts it there.
						var curvesWithEndPoint = curves.FindAll(c => !orderedCurves.Any(x => c.AreEqualInAnyDirection(x, GeometryConfig.DefaultTolerance))).GetCurvesWithEndPoint(nextPoint, curvesTolerance);

						var curveWithEndPoint = curvesWithEndPoint?.FirstOrDefault();
					
						if (curveWithEndPoint != null)
						{
							var curveCreatedByPoint = curveWithEndPoint.StartCurvePromPoint(nextPoint, curvesTolerance);
							nextPoint = curveCreatedByPoint.GetEndPoint(1);
							orderedCurves.Add(curveCreatedByPoint);
							i = -1;
							continue;
						}
						// Overcome gaps between orderedCurves and the rest of the curves
						var nearestCurve = curves.FindAll(c => !orderedCurves.Any(x => c.AreEqualInAnyDirection(x, curvesTolerance))).GetNearestCurve(nextPoint);

						if (nearestCurve != null)
						{
							var pt = nearestCurve.EndPoint(nearestCurve.CloserEndToPoint(nextPoint));
							var curveCreatedByPoint = nearestCurve.StartCurvePromPoint(pt,curvesTolerance);
							nextPoint = curveCreatedByPoint.GetEndPoint(1);
							orderedCurves.Add(curveCreatedByPoint);
							i = -1;
						}
					}
				}

			}
			catch
			{

			}

			return orderedCurves;
		}

		#endregion


		/// <summary>
		/// Works only on closed loops with more than two curves and returns (false, false)
		/// otherwise. It sums the normalized cross product of each curve's vector with the previous
		/// curve's vector, including the last-to-first pair. For example, X, Y, -X, -Y gives
		/// (Y×X)+(-X×Y)+(-Y×-X)+(X×-Y) = -4Z.
		/// </summary>
		public static Tuple<bool, bool> IsLoopClockwise(List<Curve> curves, XYZ viewDirection)
		{
			if (curves.CheckIfLoopIsClosed(tolerance: GeometryConfig.DefaultTolerance) &&
				curves.Count > 2)
			{
				var summation = XYZ.Zero;
				for (int i = 1; i < curves.Count; i++)
				{
					summation += (curves[i].GetVectorOfCurve().CrossProduct(curves[i - 1].GetVectorOfCurve()).Normalize());
				}

				summation += (curves[0].GetVectorOfCurve().CrossProduct(curves[curves.Count - 1].GetVectorOfCurve())).Normalize();

				// If the summed normal is perpendicular to viewDirection, no side can be decided.
				if (summation.Normalize().DotProduct(viewDirection.Normalize()).IsZero())
				{
					return new Tuple<bool, bool>(false, false);
				}

				// The first item marks a valid result. The second is IsVectorPointingToSide
				// applied to the summed normal against viewDirection.
				return new Tuple<bool, bool>(true,VectorUtils.IsVectorPointingToSide(summation.Normalize(),viewDirection.Normalize()));
			}

			return new Tuple<bool, bool>(false, false);
		}

	}

}
