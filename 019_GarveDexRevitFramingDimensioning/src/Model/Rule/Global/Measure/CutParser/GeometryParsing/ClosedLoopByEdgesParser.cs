/*
 * Finds closed loops among the edges of an element's faces and turns the inner ones into
 * ClosedFaceLoop results. The constructor collects the edges of the supplied faces once.
 * IsFaceInClosedInnerLoop keeps the edges that lie along a given plane, wraps them in EdgeInfo and
 * walks joined edges with ProceedSearchInLoop to collect loops. ConvertToFaces then picks one
 * adjacent face per loop edge, merges loops built from the same faces, and asks FaceParser whether
 * each loop is inner and what cut type and position it has. Most steps swallow exceptions, so a
 * failure yields fewer or no loops instead of an error.
 */
#region Autodesk.Revit.DB namespace

using System;
using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Wpf.Extensions;
using GarveDex.WorkshopDrawings;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using GarveDex.Common;
using System.Linq;
#endregion  // Autodesk.Revit.DB namespace

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	
	/// <summary>
	/// Holds one element's faces and geometry settings; the view is read only when two loops built
	/// from the same faces must be merged.
	/// </summary>
	public class ClosedLoopByEdgesParser
	{
		private List<FaceAndReference> allFaces = null;
		private Element element = null;
		private Transform mainElementTransform = null;
		private Options geometryOptions = null;
		private View v;

		private CutParser.Model.PositionVectors pv;
		List<Edge> _allEdges = null;
		public ClosedLoopByEdgesParser(View v, Element element, List<FaceAndReference> allFaces, Transform mainElementTransform, Options geometryOptions, CutParser.Model.PositionVectors p)
		{
			pv = p;
			this.v = v;
			this.allFaces = allFaces;
			this.element = element;
			this.mainElementTransform = mainElementTransform;
			this.geometryOptions = geometryOptions;
			// Edges are gathered once here, so every later search works on this fixed set.
			_allEdges = FaceUtils.GetEdges(allFaces.Select(x => x.Face).ToList());
		}
		/// <summary>
		/// Returns one ClosedFaceLoop per distinct inner loop, or an empty list when no loop
		/// closes.
		/// </summary>
		public List<Model.ClosedFaceLoop> IsFaceInClosedInnerLoop( Plane planePerpendicularToFacesToSearchFor)
		{
			List<List<EdgeInfo>> g = new List<List<EdgeInfo>>();
			try
			{
				

				// An edge is kept when VectorUtils.GetVectorOnPlane returns its start-to-end
				// vector unchanged for the plane; only the chord between parameters 0 and 1 is
				// tested.
				var edgesAligned = _allEdges.FindAll(x =>
				{
					var vt = VectorUtils.GetVectorOnPlane(VectorUtils.GetVector(x.Evaluate(0), x.Evaluate(1)), planePerpendicularToFacesToSearchFor);
					var va = VectorUtils.GetVector(x.Evaluate(0), x.Evaluate(1));
					return vt.IsAlmostEqualTo(va);
				});

				
				var edgesToProcess = new List<EdgeInfo>();
				edgesAligned.ForEach(x =>
				{
					edgesToProcess.Add(new EdgeInfo(x));
				});
				// Every pass removes at least the first edge, alone or with the loop it closed, so
				// the loop ends.
				while (edgesToProcess.Count > 0)
				{
					if (edgesToProcess[0].GetAllJoinedEdges(edgesToProcess).Count > 0)
					{
						List<EdgeInfo> currentEdgesInLoop = new List<EdgeInfo>();
						currentEdgesInLoop.Add(edgesToProcess[0]);
						if (ProceedSearchInLoop(edgesToProcess, edgesToProcess[0], planePerpendicularToFacesToSearchFor, currentEdgesInLoop, element.Document))
						{
							g.Add(currentEdgesInLoop);
							// Removing the whole loop stops its edges from starting or joining
							// another loop.
							edgesToProcess.RemoveAll(x => currentEdgesInLoop.Any(y => y.IsEqualTo(x)));
						}
						else
						{
							var firstEdge = edgesToProcess[0];
							edgesToProcess.RemoveAll(x => x.IsEqualTo(firstEdge));
						}
					}
					else
					{
						var firstEdge = edgesToProcess[0];
						edgesToProcess.RemoveAll(x => x.IsEqualTo(firstEdge));
					}
				}
				
			}
			catch
			{
			}
			// Loops found before an exception are still converted.
			return ConvertToFaces(g, element.Document,planePerpendicularToFacesToSearchFor);
		}
		private List<Model.ClosedFaceLoop> ConvertToFaces( List<List<EdgeInfo>> closedEdgeLoops, Document doc, Autodesk.Revit.DB.Plane planePerpendicularToFacesToSearchFor)
		{
			List<Model.ClosedFaceLoop> cfls = new List<Model.ClosedFaceLoop>();
			try
			{
			List<List<FaceAndReference>> convereted = new List<List<FaceAndReference>>();
			closedEdgeLoops.ForEach(x =>
			{
				x.ForEach(y =>
				{
					y.FillFaces(mainElementTransform);
				});
				List<FaceAndReference> far = new List<FaceAndReference>();
				foreach (var ei in x)
				{
					// The face shared by fewer loop edges is taken: around a rectangular hole each
					// edge's Face0 might be the top face, counted 4 times, and Face1 its own hole
					// side, counted once, so Face1 is added. A failed comparison leaves its count
					// at 0.
					int countFace0 = 0;
					int countFace1 = 0;
					try
					{
						countFace0 = x.FindAll(z => z.Face0.IsEqualTo(ei.Face0, doc)).Count();
					}
					catch
					{
					}
					try
					{
						countFace1 = x.FindAll(z => z.Face1.IsEqualTo(ei.Face1, doc)).Count();
					}
					catch
					{
					}
					if (countFace0 < countFace1)
					{
						far.Add(ei.Face0);
					}
					else if (countFace0 > countFace1)
					{
						far.Add(ei.Face1);
					}
					else
					{
						// On a tie, Face0 is taken when Face1 is planar, otherwise Face1.
						if (ei.Face1.Face is Autodesk.Revit.DB.PlanarFace)
						{
							far.Add(ei.Face0);
						}
						else
						{
							far.Add(ei.Face1);
						}
					}
				}
				convereted.Add(far);
			});
			// Walks from the last loop down to index 1; a loop with as many faces as an earlier
			// one, all matching, is removed. First the two may be swapped, so the survivor at the
			// earlier index is the one whose first edge point lies further along the view
			// direction.
			for (int i = convereted.Count - 1; i > 0; i--)
			{
				bool rm = false;
				for (int e = i-1; e >= 0; e--)
				{
					if (convereted[i].Count == convereted[e].Count)
					{
						if (convereted[i].All(x => convereted[e].Any(y => y.IsEqualTo(x, doc))))
						{
							rm = true;
							try
							{
								var vtest = VectorUtils.GetVector(convereted[i][0].Edge.Point, convereted[e][0].Edge.Point);
								if (v.ViewDirection.DotProduct(vtest) < 0)
								{
									var vl = convereted[i];
									convereted[i] = convereted[e];
									convereted[e] = vl;
								}
								break;
							}
							catch
							{
								// If the points cannot be read, the later loop is still removed,
								// but without the swap.
								break;
							}
						}
					}
				}
				if (rm)
				{
					convereted.RemoveAt(i);
				}
			}
			foreach (var lExtEd in convereted)
			{
				try
				{
					// Only loops accepted by FaceParser.IsInnerLoop become results; an exception
					// skips just this loop.
					var resupInne= FaceParser.IsInnerLoop(element, lExtEd, mainElementTransform, geometryOptions, planePerpendicularToFacesToSearchFor);
				if (resupInne)
				{
					var position = default(WorkshopDrawings.TextNote.PositionType);
					var planeOfElem2 = ElementCutsParser.GetCenterPlaneOfFaces(lExtEd, planePerpendicularToFacesToSearchFor.Normal);
					XYZ eaCenterSum = XYZ.Zero;
					lExtEd.ForEach(ea =>
					{
						eaCenterSum += ea.Edge.Point;
					});
					// The centre is the mean of the faces' edge points, each being its edge's
					// start point as set by FillFaces.
					var centerPoint = eaCenterSum / lExtEd.Count;
					bool isFloorLikes = true;
					List<FaceAndReference> bFacesFound = new List<FaceAndReference>();
					var type = FaceParser.GetCutType(element, lExtEd, planePerpendicularToFacesToSearchFor, mainElementTransform, geometryOptions, out position, out bFacesFound, planeOfElem2, null, true, centerPoint, isFloorLikes);

					cfls.Add(new ClosedFaceLoop(lExtEd, resupInne, mainElementTransform, type, position, bFacesFound));
				}
				}
				catch
				{
				}
			}

			}
			catch
			{ };
			return cfls;
		}
		/// <summary>
		/// Depth-first walk from currentEdge. For a square of edges A, B, C, D started at A, it
		/// adds B, C and D, and returns true at D because D's joined edges, C and A, include the
		/// first edge and are all in the list. Edges added on a branch that returns false stay in
		/// currentEdgesInLoop.
		/// </summary>
		static bool ProceedSearchInLoop(List<EdgeInfo> allEdges, EdgeInfo currentEdge, Plane planePerpendicularToFacesToSearchFor, List<EdgeInfo> currentEdgesInLoop, Document doc)
		{
			try
			{
				var validToBeInLoop = currentEdge.GetAllJoinedEdges(allEdges);
				foreach (var innerJoinedEdge in validToBeInLoop)
				{

					// This test does not depend on innerJoinedEdge, so when it holds the first
					// iteration returns.
					if (validToBeInLoop.Any(x => x.IsEqualTo(currentEdgesInLoop[0])) && validToBeInLoop.All(x=> currentEdgesInLoop.Any(y=>y.IsEqualTo(x))))
					{
						return true;
					}
					else
					if (!currentEdgesInLoop.Any(x => x.IsEqualTo(innerJoinedEdge)))
					{
							currentEdgesInLoop.Add(innerJoinedEdge);

						if (ProceedSearchInLoop(allEdges, innerJoinedEdge, planePerpendicularToFacesToSearchFor, currentEdgesInLoop, doc))
						{
							return true;
						}
					}

				}
			}
			catch
			{

			}
			return false;
		}

		static bool IsInnerLoop(Element element, List<EdgeInfo> currentEdgesInLoop, Transform mainElementTransform, Autodesk.Revit.DB.Options geometryOptions)
		{
			
			return true;
		}
	}
}
