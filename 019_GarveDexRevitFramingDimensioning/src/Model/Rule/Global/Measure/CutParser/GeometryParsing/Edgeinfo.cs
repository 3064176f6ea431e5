/*
 * Wraps a Revit edge with its end points at parameters 0 and 1, so edges can be compared and
 * chained by position, and later fills in the two faces meeting at the edge. Comparisons use
 * XYZ.IsAlmostEqualTo, so nearly coincident points count as equal.
 */
#region Autodesk.Revit.DB namespace

using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Wpf.Extensions;
using GarveDex.WorkshopDrawings;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	// Edge info
	public class EdgeInfo
	{
		public Edge E { get; set; }
		public XYZ StartPoint { get; set; }
		public XYZ EndPoint { get; set; }

		public FaceAndReference Face0 { get; set; }
		public FaceAndReference Face1 { get; set; }

		/// <summary>
		/// A null edge leaves both points null; IsEqualTo then returns false.
		/// </summary>
		public EdgeInfo(Edge e)
		{
			E = e;
			if(e != null)
			{
				StartPoint = e.Evaluate(0);
				EndPoint = e.Evaluate(1);
			}
		}

		/// <summary>
		/// An edge joins this one when it shares an end point, except one with the same start and
		/// end, which is this edge itself; a reversed copy still counts. Results with equal end
		/// points are reduced to one, unless an exception returns the list without that step.
		/// </summary>
		public List<EdgeInfo> GetAllJoinedEdges(List<EdgeInfo> availableForJoned)
		{
			List<EdgeInfo> result = new List<EdgeInfo>();
			try
			{
				foreach (var aj in availableForJoned)
				{
					if (aj.StartPoint.IsAlmostEqualTo(StartPoint))
					{
						if (!aj.EndPoint.IsAlmostEqualTo(EndPoint))
						{
							result.Add(aj);
						}
					}
					else if (aj.EndPoint.IsAlmostEqualTo(StartPoint))
					{
						result.Add(aj);
					}
					else if (aj.StartPoint.IsAlmostEqualTo(EndPoint) || aj.EndPoint.IsAlmostEqualTo(EndPoint))
					{
						result.Add(aj);
					}
				}
				List<EdgeInfo> results = new List<EdgeInfo>();
				foreach (var ast in result)
				{
					if (!results.Any(x => x.StartPoint.IsAlmostEqualTo(ast.StartPoint) && x.EndPoint.IsAlmostEqualTo(ast.EndPoint))) { results.Add(ast); }
				}
				return results;
			}
			catch
			{

			}
			return result;
		}

		/// <summary>
		/// Direction matters: an edge with swapped end points is not equal.
		/// </summary>
		public bool IsEqualTo(EdgeInfo otherEdge)
		{
			try
			{
				return StartPoint.IsAlmostEqualTo(otherEdge.StartPoint) && EndPoint.IsAlmostEqualTo(otherEdge.EndPoint);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Both faces get the edge's start point at parameter 0; on an exception the remaining
		/// fields stay as they were.
		/// </summary>
		public void FillFaces(Transform t)
		{
			try
			{
				Face0 = new Geometry.DataClasses.FaceAndReference(E.GetFace(0), t);
				Face1 = new Geometry.DataClasses.FaceAndReference(E.GetFace(1), t);
				Face0.Edge = new Geometry.DataClasses.PointAndItem(StartPoint, E, 0, null);
				Face1.Edge = new Geometry.DataClasses.PointAndItem(StartPoint, E, 0, null);
			}
			catch { }
		}

	}
}
