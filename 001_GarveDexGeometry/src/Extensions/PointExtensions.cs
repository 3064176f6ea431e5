/*
 * Extension methods on Revit XYZ points that forward most work to the PointUtils, PlaneUtils,
 * ProjectionUtils, LineUtils and DrawUtils helpers, usually after turning the input sequence into
 * a List. On top of those helpers it adds averaging, plane distance, projection onto planes and
 * curves, ordering and drawing. Methods that draw into a Document regenerate it after drawing.
 * Several methods return null or an empty list instead of throwing.
 */
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using GarveDex.CollectionExtensions;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Geometry.Extensions
{
    public static class PointExtensions
    {
		/// <summary>
		/// Whether duplicates are judged exactly or by a tolerance is up to
		/// PointUtils.GetDistinctPoints.
		/// </summary>
		public static IEnumerable<XYZ> GetDistinctPoints( this IEnumerable<XYZ> points )
		{
			return PointUtils.GetDistinctPoints( points.ToList() );
		}

		public static List<XYZ> GetMostDistantTwoPoints( this IEnumerable<XYZ> points )
		{
			return PointUtils.GetMostDistantTwoPoints( points.ToList() );
		}

		public static List<XYZ> GetNearestTwoPoints( this IEnumerable<XYZ> points )
		{
			return PointUtils.GetNearestTwoPoints( points.ToList() );
		}

		public static List<XYZ> GetNearestTwoPoints( this List<XYZ> points1, List<XYZ> points2 )
		{
			return PointUtils.GetNearestTwoPoints( points1, points2 );
		}

		public static XYZ GetMiddlePoint( this XYZ p1, XYZ p2 )
		{
			return GetMiddlePoint( new List<XYZ>
			{
				p1,
				p2
			} );
		}

		/// <summary>
		/// Returns null for an empty list and returns a single point unchanged. Otherwise the mean
		/// is taken over the points that GetDistinctPoints returns, not over the raw list. For
		/// example, if it yields (0,0,0) and (2,0,0), the count is 2, the sum is (2,0,0) and the
		/// result is (1,0,0).
		/// </summary>
		public static XYZ GetMiddlePoint( this IEnumerable<XYZ> sequence )
		{
			var points = sequence?.ToList();
			if ( points.IsNotEmpty() )
			{
				if ( points.IsSingleItem() )
					return points.FirstOrDefault();
				var distinctPoints = points.GetDistinctPoints();
				// The count is taken while looping because the distinct sequence is an IEnumerable
				// with no Count of its own.
				var pointsCount = 0;
				var sumOfPoints = XYZ.Zero;
				foreach ( var point in distinctPoints )
				{
					pointsCount += 1;
					sumOfPoints += point;
				}

				return sumOfPoints / Convert.ToDouble( pointsCount );
			}

			return null;
		}

		/// <summary>
		/// Without a sign, the result is the distance from the point to its projection on the
		/// plane, so it is never negative. With a sign, PlaneUtils picks the sign from the plane
		/// normal: by default +1 behind the plane and -1 in front.
		/// </summary>
		public static double DistanceTo( this XYZ point, Plane plane, bool withSign = false, int signInBack = 1,
			int signIfInFront = -1 )
		{
			if ( !withSign )
				return point.DistanceTo( ProjectionUtils.PointProjectionOnPlane( plane, point ) );
			return PlaneUtils.GetDistanceToPlaneWithRegardOfPlaneNormal( point, plane, signInBack, signIfInFront );
		}

		/// <summary>
		/// Measures along dir rather than along the normal. It casts an unbound line from the point
		/// and measures to where that line hits the plane. The result is 0 when no hit point is
		/// returned or the intersection throws.
		/// </summary>
		public static double DistanceTo( this XYZ point, Plane plane, XYZ dir )
		{
			var distance = 0d;
			try
			{
				var pointOnPlane = point.GetOnPlane( plane, dir );
				if (default != pointOnPlane)
					return point.DistanceTo( pointOnPlane );
			}
			catch
			{
			}

			return distance;
		}

		public static XYZ GetOnPlane( this XYZ point, Plane plane )
		{
			return ProjectionUtils.PointProjectionOnPlane( plane, point );
		}

		/// <summary>
		/// Returns a new list of projections in input order and leaves the input unchanged. An
		/// empty input gives an empty list.
		/// </summary>
		public static List<XYZ> GetOnPlane( this List<XYZ> points, Plane plane )
		{
			if ( points.IsEmpty() ) return new List<XYZ>();
			var projected = new List<XYZ>();
			points.ForEach(point => projected.Add( ProjectionUtils.PointProjectionOnPlane( plane, point ) ) );
			return projected;
		}

		public static XYZ GetOnPlane( this XYZ point, Plane plane, XYZ dir )
		{
			return IntersectionUtils.CurvePlaneIntersection( LineUtils.NewLineUnbound( point, dir ), plane );
		}

		public static Curve NewLine( this XYZ sp, XYZ ep, bool bound = true )
		{
			if ( bound )
				return LineUtils.NewLineBound( sp, ep );
			return LineUtils.NewLineUnbound( sp, ep );
		}

		/// <summary>
		/// The end point is sp + dir * length, so the true length is length times the length of
		/// dir. For example, dir (0,0,1) with length 100 ends at sp + (0,0,100).
		/// </summary>
		public static Curve NewHitTestLine( this XYZ sp, XYZ dir, double length = 100 )
		{
			return LineUtils.NewLineBound( sp, sp + dir * length );
		}

		/// <summary>
		/// Any exception from drawing or regeneration is caught, so the call returns without
		/// reporting it.
		/// </summary>
		public static void DrawPoint( this XYZ p, Document doc, double length = 0.05 )
		{
			try
			{
				DrawUtils.DrawPoint( doc, p, length );
				doc.Regenerate();
			}
			catch ( Exception )
			{
			}
		}

		/// <summary>
		/// Each point is drawn through DrawPoint, which regenerates once per point. The list then
		/// regenerates once more at the end.
		/// </summary>
		public static void DrawPoints( this List<XYZ> points, Document doc, double length = 0.05 )
		{
			try
			{
				if ( !points.IsNullOrEmptyIList() )
					points.ForEach(p => p.DrawPoint( doc: doc, length: length ) );
				doc.Regenerate();
			}
			catch ( Exception )
			{
			}
		}

		/// <summary>
		/// When drawVector is set, a vector from sp toward ep is drawn first, and then the line
		/// itself.
		/// </summary>
		public static ModelCurve DrawCurve( this XYZ sp, Document doc, XYZ ep, bool drawVector = false )
		{
			if ( drawVector )
				sp.DrawVector( doc, sp.GetVector( ep ) );

			var resultLine = DrawUtils.DrawLine( doc, sp, ep );
			doc.Regenerate();
			return resultLine;
		}

		public static ModelCurve DrawVector( this XYZ sp, Document doc, XYZ dir )
		{
			var result = DrawUtils.DrawVector( doc, sp, dir );
			doc.Regenerate();
			return result;
		}

		public static XYZ OffsetPoint( this XYZ p, XYZ dir, double offset )
		{
			return p + dir * offset;
		}

		public static XYZ FindNearestPoint( this XYZ p, IEnumerable<XYZ> points )
		{
			return PointUtils.GetNearestPoint( p, points );
		}

		public static XYZ FindFurthestPoint( this XYZ p, IEnumerable<XYZ> points )
		{
			return PointUtils.GetMostDistantPoint( points.ToList(), p );
		}

		public static List<XYZ> OrderPoints( this IEnumerable<XYZ> points, XYZ dir )
		{
			return PointUtils.SortPointsInDirection( points.ToList(), dir );
		}

		public static XYZ GetOnCurve( this XYZ p, Curve c )
		{
			return ProjectionUtils.GetPointProjected( c, p );
		}


		/// <summary>
		/// Returns null only when checkIsOnCurve is set and the projected point fails
		/// Curve.IsOnCurve. Without that flag, the raw projection is returned even if it lies
		/// beyond the curve's ends.
		/// </summary>
		public static XYZ GetOnCurvePerpendicular( this XYZ p, Curve c, bool checkIsOnCurve = false )
		{
			var result = ProjectionUtils.GetPointProjectedPerpendicular( c, p );
			if ( checkIsOnCurve && !c.IsOnCurve( result ) )
				return null;
			return result;
		}

		/// <summary>
		/// Uses the perpendicular projection without the on-curve check and drops null results. The
		/// output can therefore be shorter than the input, and its indexes may not match the
		/// input's.
		/// </summary>
		public static List<XYZ> GetOnCurve( this List<XYZ> points, Curve c )
		{
			var result = new List<XYZ>();
			foreach ( var point in points )
			{
				var p = point.GetOnCurvePerpendicular( c );
				if ( default != p )
					result.Add( p );
			}

			return result;
		}

		public static XYZ GetMostDistantPoint( this IEnumerable<XYZ> points, Curve c )
		{
			return CurveUtils.GetMostDistantPoint( c, points );
		}

		public static Plane GetPlane( this XYZ origin, XYZ n )
		{
			return PlaneUtils.NewPlane( n, origin );
		}

		public static bool IsPointInFrontOfPlane( this XYZ p, Plane plane, bool checkIfPointIsOnPlane = false )
		{
			return PlaneUtils.IsPointInFrontOfPlaneByNormal( p, plane, checkIfPointIsOnPlane );
		}

		public static bool IsOnFace( this XYZ p, Face f, double treshold = PointUtils.DefaultTolerance )
		{
			return PointUtils.IsPointOnFaceByPointDoubleCompare( f, p, treshold );
		}

		public static bool ArePointsEqual( this XYZ p, XYZ other, double treshold = PointUtils.DefaultTolerance )
		{
			return PointUtils.IsTwoPointsEqualByDoubleComparison( p, other, treshold );
		}

        public static bool ArePointsNotEqual(this XYZ p, XYZ other, double treshold = PointUtils.DefaultTolerance)
        {
            return ! PointUtils.IsTwoPointsEqualByDoubleComparison(p, other, treshold);
        }

        public static Plane NewPlane( this XYZ p, XYZ normal )
		{
			return PlaneUtils.NewPlane( normal, p );
		}

		/// <summary>
		/// The on-plane test runs first, so points within the tolerance count even if the front
		/// test would reject them.
		/// </summary>
		public static bool IsPointOnPlaneOrInFront( this XYZ p, Plane plane, double treshold = 0.017 )
		{
			return plane.IsOnPlane( p, treshold ) || PlaneUtils.IsPointInFrontOfPlaneByNormal( p, plane, treshold: treshold );
		}

		/// <summary>
		/// "Below" here means on the plane or not in front of it by the normal, with the same
		/// tolerance applied to both tests.
		/// </summary>
		public static bool IsPointOnPlaneOrBelow( this XYZ p, Plane plane, double treshold = 0.017 )
		{
			return plane.IsOnPlane( p, treshold ) || !PlaneUtils.IsPointInFrontOfPlaneByNormal( p, plane, treshold: treshold );
		}

		/// <summary>
		/// Sorts points by their angle around centroid, measured on the plane given by normal and
		/// starting from dir.
		/// </summary>
		public static List<XYZ> OrderPointsByArcCentroid( this List<XYZ> points, XYZ centroid, XYZ normal, XYZ dir )
		{
			var stack = new List<KeyValuePair<double, XYZ>>();
			var def = dir;

			foreach ( var pA in points )
			{
				// The offset from centroid is normalized, so only the direction of each point
				// matters, not its distance.
				var vector = pA - centroid;
				vector = vector.Normalize();
				// The constant factor scales every angle equally, so it does not change the
				// resulting order.
				var angle =  VectorExtentions.GetAngleOnPlane( vector, def, normal, false, false, false ) * 57.29577951308232;

				stack.Add( new KeyValuePair<double, XYZ>( angle, pA ) );
			}

			// OrderBy is a stable sort, so points with equal angles keep their input order.
			stack = stack.OrderBy( kv => kv.Key )
				.ToList();

			return stack.Select( kv => kv.Value ).ToList();

		}

		public static List<XYZ> GetTransformed( this List<XYZ> points, Transform t )
		{
			var transformed = new List<XYZ>();
			points.ForEach(p => transformed.Add( t.OfPoint( p ) ));
			return transformed;
		}

		/// <summary>
		/// Creates a DirectShape in the Generic Model category holding a single Point. As with any
		/// Revit element creation, it needs an open transaction.
		/// </summary>
		public static void Visualize( this XYZ point, Document document )
		{
			DirectShape.CreateElement( document, ElementIdWrapper.Create( (long) BuiltInCategory.OST_GenericModel ) ).SetShape( new List<GeometryObject>
			{
				Point.Create( point )
            } ) ;
		}
	}
}
