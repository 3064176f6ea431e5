/*
 * Splits the faces of an element's geometry into outer and inside faces. It first collects every
 * face with references, then gathers the curves of each face's inner loops that lie inside that
 * face's outer loop. A face is marked inside when any curve of its own outer loop matches one of
 * those gathered curves, in either direction. Faces without a usable outer loop, or whose check
 * throws, count as outer.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers;

/// <summary>
/// Разделяет грани твердого тела на наружные и внутренние по контурному замыканию.
/// </summary>
public static class InnerFacesParser
{
	/// <param name="element">Element.</param>
	/// <param name="view">View.</param>
	/// <returns>Result.</returns>
	public static IList<FaceAndTransfom> OutsideFaces( this Element element, View view )
	{
		return OutsideFaces( element, out _, view );
	}

	/// <param name="element">Element.</param>
	/// <param name="insideFaces">Inside faces.</param>
	/// <param name="view">View.</param>
	/// <returns>Result.</returns>
	public static IList<FaceAndTransfom> OutsideFaces( this Element element, out IList<FaceAndTransfom> insideFaces, View view )

	{
		// The default is Fine detail; when a view is given, its detail level is used instead.
		var opt = new Options { ComputeReferences = true, DetailLevel = ViewDetailLevel.Fine };
		if ( view != null )
		{
			opt = new Options { ComputeReferences = true, DetailLevel = view.DetailLevel };
		}

		var faces = FaceUtils.GetFacesAll( element, opt, complexFaces: true );
		var innerCurves = GetInnerCurveLoops( faces );
		var outerFaces = new List<FaceAndTransfom>();
		insideFaces = [];
		foreach ( var faceAndTransfom in faces )
		{
			try
			{
				var outerLoop = GetOuterLoopsFromFace( faceAndTransfom.Face );
				if ( outerLoop == null )
				{
					outerFaces.Add( faceAndTransfom );
					continue;
				}

				// Matching against every gathered inner-loop curve lets one face's outer contour
				// coincide with a hole edge on another face.
				if ( outerLoop.Any( outerCurve =>
					    innerCurves.Any(
						    innerCurve => innerCurve.AreEqualInAnyDirection( outerCurve ) ) ) )
					insideFaces.Add( faceAndTransfom );
				else
					outerFaces.Add( faceAndTransfom );
			}
			catch
			{
				// classification failed: treat the face as outer
				outerFaces.Add( faceAndTransfom );
			}

			// Element is assigned after classification, so it is set on every face, including
			// those handled in the catch.
			faceAndTransfom.Element = element;
		}

		// If nothing is outer, the inside faces are returned instead, so a non-empty input never
		// yields an empty result.
		if ( !outerFaces.Any() )
			outerFaces = [.. insideFaces];

		return outerFaces;
	}

	public static List<Curve> GetOuterLoopsFromFace( Face face )
	{
		// A null outer loop makes OutsideFaces treat the face as outer.
		var innerLoops = BaseProfileManager.GetInnerLoopsFromFace( face, out var outerLoop );
		if ( innerLoops.Any() &&
		     innerLoops.Any( l => l.IsLoopInsideLoopByCurveInsideCompletelyOrEndPoint( outerLoop ) ) )
			outerLoop = null;

		return outerLoop;
	}

	/// <summary>
	/// Flattens every qualifying inner loop of every face into one curve list, so OutsideFaces can
	/// test membership curve by curve.
	/// </summary>
	private static List<Curve> GetInnerCurveLoops( IEnumerable<FaceAndTransfom> faces )
	{
		var innerCurve = new List<Curve>();
		foreach ( var faceAndTransfom in faces )
		{
			var innerLoops = BaseProfileManager.GetInnerLoopsFromFace( faceAndTransfom.Face, out var outerLoop );
			if ( innerLoops.Any() )
				innerCurve.AddRange( innerLoops.Where( l =>
					    l.IsLoopInsideLoopByCurveInsideCompletelyOrEndPoint( outerLoop ) )
				    .SelectMany( x => x ) );
		}

		return innerCurve;
	}
}
