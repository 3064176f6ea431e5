/*
 * Extension methods on Revit solids for trimming curves, running boolean operations, reading
 * faces, points and edges, and working out centres. Most methods hand off to SolidUtilities,
 * BooleanOperationsUtils or Solid.IntersectWithCurve. The methods that trim curves catch
 * exceptions and return empty lists instead. Centre helpers average centroids through
 * PointExtensions.GetMiddlePoint.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Geometry.Extensions
{
    public static class SolidExtensions
    {
        /// <summary>
        /// Regeneration is opt-in so several solids can be drawn before one regenerate. Drawing
        /// errors are caught and ignored.
        /// </summary>
        public static void DrawSolid( this Solid solid, Document doc, bool regenerateDoc = false)
        {
            try
            {
                DrawUtils.DrawSolid( doc, solid );
                if ( regenerateDoc ) 
                      doc.Regenerate();
            }
			catch ( Exception )
			{
			}
        }

        /// <summary>
        /// Returns an empty list when the curve or solid is null. With checkAnyFaceIntersection
        /// set, it also returns an empty list when the curve crosses no face, and then skips
        /// IntersectWithCurve. The mode chooses whether segments inside or outside the solid are
        /// kept.
        /// </summary>
        public static List<Curve> TrimCurveBySolid(this Solid solid, Curve curve,
			SolidCurveIntersectionMode solidCurveIntersectionMode = SolidCurveIntersectionMode.CurveSegmentsInside,
			bool checkAnyFaceIntersection = true )
        {
			if ( default == curve || default == solid ) 
				return new List<Curve>();

			if ( checkAnyFaceIntersection )
			{
				var facesIntersections = IntersectionUtils.FindIntersectionsWithFaces( solid, curve, null, true );
				if ( facesIntersections.IsEmpty() )
					return new List<Curve>();
			}

			var resultCurves = new List<Curve>();
            var curveIntersectionOptions = new SolidCurveIntersectionOptions();
            curveIntersectionOptions.ResultType = solidCurveIntersectionMode;
            // An exception from IntersectWithCurve leaves the result empty.
            try
            {
				var trimResult = solid.IntersectWithCurve(curve, curveIntersectionOptions ).ToCurvesList();

				if(!trimResult.IsNullOrEmptyIList() )
					resultCurves.AddRange( trimResult );
            }
            catch
            {
            }

            return resultCurves;
        }

        /// <summary>
        /// True only when trimming gives exactly one segment that matches the whole curve in either
        /// direction. The face pre-check is turned off because a curve lying fully inside the solid
        /// need not cross any face.
        /// </summary>
        public static bool IsCurveInsideSolid(this Solid solid, Curve curve)
        {
			try
			{
				var trimResult = solid.TrimCurveBySolid(curve, checkAnyFaceIntersection: false );
				if ( trimResult.Count == 1 )
				{
					if ( trimResult[0].AreEqualInAnyDirection( curve ) )
						return true;
				}
			}
			catch ( Exception ) 
			{ }

            return false;
        }

		/// <summary>
		/// Modifies each Curve, if output is empty - curve has no intersections with the solid
		/// </summary>
		public static List<Curve> TrimCurvesBySolid( this Solid solid, List<Curve> curves,
			SolidCurveIntersectionMode solidCurveIntersectionMode = SolidCurveIntersectionMode.CurveSegmentsInside )
		{
			var resultCurves = new List<Curve>();
			var curveIntersectionOptions = new SolidCurveIntersectionOptions();
			curveIntersectionOptions.ResultType = solidCurveIntersectionMode;
			try
			{
				// Each curve is trimmed on its own, so one failing curve does not stop the rest.
				// The output is a flat list with no link back to the input curve that produced
				// each segment.
				foreach ( var c in curves )
				{
					try
					{
						var trimResult = solid.IntersectWithCurve( c, curveIntersectionOptions )?.ToCurvesList();
						if ( !trimResult.IsNullOrEmptyIList() )
							resultCurves.AddRange( trimResult );
					}
					catch ( Exception )
					{
					}
				}
			}
			catch
			{
			}

			return resultCurves;
		}

		/// <summary>
		/// Trims each loop of curves by the solid, loops with no intersections with the solid are skipped
		/// </summary>
		public static List<List<Curve>> TrimCurvesBySolid( this Solid solid, List<List<Curve>> loops )
		{
			var resultLoops = new List<List<Curve>>();
			try
			{
				foreach ( var loop in loops )
				{
					try
					{
						var loop1 = solid.TrimCurvesBySolid( loop );
						if ( !loop1.IsNullOrEmptyIList() )
							resultLoops.Add( loop1 );
					}
					catch ( Exception )
					{
					}
				}
			}
			catch
			{
			}

			return resultLoops;
		}

		/// <summary>
		/// A null intersection result gives an empty list. Otherwise its curve segments are copied
		/// out in order.
		/// </summary>
		public static List<Curve> ToCurvesList( this SolidCurveIntersection intersectWithCurve )
		{
			var result = new List<Curve>();
			try
			{
				if ( null != intersectWithCurve )
				{
					return intersectWithCurve.ToList();
				}
			}
			catch
			{
			}

			return result;
		}

        public static List<Face> GetFaces( this Solid s )
        {
            return SolidUtilities.GetSolidFaces( s );
        }

        /// <summary>
        /// Face lists from all solids are joined into one list in solid order.
        /// </summary>
        public static List<Face> GetFaces( this List<Solid> solids )
        {
            var result = new List<Face>();

			foreach ( var solid in solids )
			{
				var resultList = solid.GetFaces();
                if ( !resultList.IsNullOrEmptyIList() )
					result.AddRange( resultList );
			}

			return result;
		}

		public static Solid JoinSolids( this List<Solid> solids )
		{
			return SolidUtilities.JoinSolids( solids );
		}

		/// <summary>
		/// Returns null when other is null or the boolean operation throws. With
		/// returnNullOnZeroVolume set, a zero-volume result becomes null. The exception is when
		/// ifVolumeZeroCheckSurface is also set and the surface area is nonzero. For example,
		/// volume 0 with area 4 is kept only when both flags are set.
		/// </summary>
		public static Solid ExecuteBooleanOperation( this Solid s, Solid other, BooleanOperationsType operation,
			bool returnNullOnZeroVolume = false, bool ifVolumeZeroCheckSurface = false )
		{
			Solid result;
			try
			{
				result = other != null ? BooleanOperationsUtils.ExecuteBooleanOperation( s, other, operation ) : null;
			}
			catch
			{
				result = null;
			}

			if ( returnNullOnZeroVolume )
			{
				if ( ( result != null ) && result.Volume.IsDoublesEqual( 0 ) )
				{
					if ( ifVolumeZeroCheckSurface )
					{
						if ( result.SurfaceArea.AreNotEqual( 0 ) )
							return result;
						result = null;
					}
					else
						result = null;
				}
			}

			return result;
		}

		public static IEnumerable<XYZ> GetPoints( this IEnumerable<Solid> solids )
		{
			return solids.SelectMany( GetFaces ).GetPointsOfFaceEadges();
		}

        public static IEnumerable<XYZ> GetPoints( this Solid s )
        {
            return s.GetFaces().GetPointsOfFaceEadges();
        }

        /// <summary>
        /// Returns the mean of the centroids of solids with nonzero volume. This mean is not
        /// weighted by volume: centroids (0,0,0) and (4,0,0) give (2,0,0) whatever the sizes.
        /// Identical centroids are counted once, because GetMiddlePoint uses distinct points.
        /// </summary>
        public static XYZ ComputeMeanCentroidBySolids( this Element e )
        {
            try
            {
                var solids = SolidUtilities.GetSolids( e, false );
                if ( solids.IsEmpty() ) 
                    return null;
                // Zero-volume solids are removed before ComputeCentroid is called on the rest.
                solids.RemoveAll(solid => solid.Volume.IsDoubleEqual(0));
                if(solids.IsEmpty())
                    return null;
                return solids.Select( solid => solid.ComputeCentroid() ).GetMiddlePoint();
            }
            catch ( Exception )
            {
            }

            return null;
        }

        public static XYZ ComputeCenterBySolids( this Element e )
        {
	        return SolidUtilities.ComputeCenterBySolids( new List<Element>
	        {
		        e
	        } );
        }

        /// <summary>
        /// When ComputeCentroid throws, the result falls back to the mean of the distinct points
        /// taken from the face edges.
        /// </summary>
        public static XYZ ComputeCentroidOrMean( this Solid s )
        {
            try
            {
                return s.ComputeCentroid();
            }
            catch
            {
                return s.GetPoints().GetDistinctPoints().GetMiddlePoint();
            }
        }

        /// <summary>
        /// A null solid or one with volume zero or less counts as empty. IsNonEmpty is the exact
        /// opposite of this test.
        /// </summary>
        public static bool IsEmpty( this Solid solid )
        {
            return  solid == null || solid.Volume.IsLesOrEqual( 0 ) ;
        }

        public static bool IsNonEmpty( this Solid solid )
        {
            return solid != null && solid.Volume.IsMoreAndNotEqual( 0 );
        }

        public static List<Solid> GetVisibleNonEmptySolids( this Element e, Transform tr )
        {
            return SolidUtilities.GetVisibleNotEmptySolids( e, tr );
        }

        public static Solid Join( this IEnumerable<Solid> solids )
        {
            return solids.ToList().JoinSolids();
        }

        public static List<Curve> ClipBySolid( this Solid s, Curve c )
        {
            return SolidUtilities.ClipBySolid( s, c );
        }

        /// <summary>
        /// Collects the curve of every edge in every edge loop of every face. An edge shared by two
        /// faces is returned once for each face loop it belongs to.
        /// </summary>
        public static List<Curve> GetCurves(this IEnumerable<Solid> solids)
        {
	        var resultCurves = new List<Curve>();
	        foreach ( var solid in solids )
	        {
		        foreach ( var face in solid.Faces )
		        foreach ( var edgeArrayArray in ( (Face) face ).EdgeLoops )
		        foreach ( var edge in (EdgeArray) edgeArrayArray )
		        {
			        var curve = ( (Edge) edge ).AsCurve();
			        resultCurves.Add( curve );
		        }
	        }

	        return resultCurves;
        }

        public static List<Face> GetIntersectingFaces(this Solid main, Solid cutter)
        {
            var resultFaces = new List<Face>();

            return resultFaces;

        }
    }
}
