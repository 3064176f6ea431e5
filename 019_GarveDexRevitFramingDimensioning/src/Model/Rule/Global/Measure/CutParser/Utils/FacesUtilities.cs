/*
 * Finds the planar faces of a Revit element whose normals are parallel or opposite to a search
 * direction, orders them along that direction, optionally filters them by material, and walks edge
 * loops to find the faces that meet a given face. Geometry comes from CopiedGeometryHelper, and
 * its transform T is carried in each FaceAndReference so faces from different elements keep their
 * own frame. The joined-face methods build JoinedFaceInfo records that pair a main face, a
 * neighbouring face and the shared edge. The loop selectors compare edges by their stable
 * reference strings using the static DOCUMENT, so that field must be set before they run. Most
 * methods catch every exception and return whatever list they had built, often an empty one.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils
{
    public static class FacesUtilities
    {
        /// <summary>
        /// Shared document used by GetNeededLoop and GetNeededLoopsMainFace to turn edge references
        /// into stable strings. It is static, so every caller shares the same value.
        /// </summary>
        public static Document DOCUMENT;
        /// <summary>
        /// Global switch read by FilterOutByMaterial; when false, face lists pass through
        /// unfiltered.
        /// </summary>
        public static bool FILTER_BY_MATERIAL = true;
        /// <summary>
        /// The out parameters are set from the helper before the search runs, so the caller still
        /// gets the transform and helper if the search throws and an empty list is returned.
        /// </summary>
        public static List<PlanarFace> GetPlanarFacesByDirection(View view, Element element, XYZ searchDirection, out Autodesk.Revit.DB.Transform t, out ElementUtils.GeometryUtils.CopiedGeometryHelper allFaces)
        {
            var result = new List<PlanarFace>();
            t = null;
            var cgh = new ElementUtils.GeometryUtils.CopiedGeometryHelper(element, view);
            t = cgh.T;
            allFaces = cgh;
            try
            {
                result = FaceUtils.FindPlannarFacesByDirection(element.Document, ref searchDirection, t, cgh.Faces);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Overload that reuses a helper the caller already built, so the element geometry is not
        /// collected again.
        /// </summary>
        public static List<PlanarFace> GetPlanarFacesByDirection(View view, Element element, XYZ searchDirection, ElementUtils.GeometryUtils.CopiedGeometryHelper h)
        {
            var result = new List<PlanarFace>();
            try { result = FaceUtils.FindPlannarFacesByDirection(element.Document, ref searchDirection, h.T, h.Faces); } catch { }
            return result;
        }
        /// <summary>
        /// Also searches the element's lowest-level subcomponents. Each face is wrapped with the
        /// transform of the element it came from, and allFaces collects every planar face examined,
        /// not only the matches.
        /// </summary>
        public static List<FaceAndReference> GetPlanarFacesPlusNestedByDirection(View view, Element element, XYZ searchDirection, out Autodesk.Revit.DB.Transform t, out List<FaceAndReference> allFaces)
        {
            allFaces = new List<FaceAndReference>();
            var result = new List<FaceAndReference>();
            t = null;
            var cgh = new ElementUtils.GeometryUtils.CopiedGeometryHelper(element, view);
            t = cgh.T;
            // A null transform is replaced by identity so every FaceAndReference built below has a
            // usable transform.
            if (t == null)
            {
                t = Autodesk.Revit.DB.Transform.Identity;
            }
            if (cgh.Faces != null)
            {
                foreach (var face in cgh.Faces.FindAll(x => x is PlanarFace))
                {
                    allFaces.Add(new FaceAndReference(face as PlanarFace, t));
                }
            }
            try
            {
                result = FindPlannarFacesByDirection(element.Document, ref searchDirection, t, allFaces);
            }
            catch { }
            // The element itself is removed from the subcomponent list so its faces are not added
            // a second time.
            var subcomponents = ElementUtils.SubComponentsUtils.GetAllLowestLevelSubcomonents([element]);
            subcomponents.RemoveAll(x => x.Id == element.Id);
            foreach (var sb in subcomponents)
            {
                Autodesk.Revit.DB.Transform sbT = null;
                var cghSb = new ElementUtils.GeometryUtils.CopiedGeometryHelper(sb, view);
                sbT = cghSb.T;
                if (sbT == null)
                {
                    sbT = Autodesk.Revit.DB.Transform.Identity;
                }
                List<FaceAndReference> faces = new List<FaceAndReference>();
                if (cghSb.Faces != null)
                {
                    foreach (var face in cghSb.Faces.FindAll(x => x is PlanarFace))
                    {
                        faces.Add(new FaceAndReference(face as PlanarFace, sbT));
                    }
                }
                // If the search for a subcomponent throws, neither its faces nor its matches are
                // merged.
                try
                {
                    var resultSb = FindPlannarFacesByDirection(element.Document, ref searchDirection, sbT, faces);
                    if (resultSb != null)
                    {
                        allFaces.AddRange(faces);
                        result.AddRange(resultSb);
                    }
                }
                catch { }
            }
            return result;
        }
        /// <summary>
        /// A null element or a failure leaves t null and returns an empty list.
        /// </summary>
        public static List<PlanarFace> FindPlannarFacesByDirection(Element element, XYZ searchDirection, out Autodesk.Revit.DB.Transform t, View v)
        {
            t = null;
            var result = new List<PlanarFace>();
            try
            {
                if (element != null)
                {
                    var cgh = new ElementUtils.GeometryUtils.CopiedGeometryHelper(element, v);
                    t = cgh.T;
                    result = FaceUtils.FindPlannarFacesByDirection(element.Document, ref searchDirection, t, cgh.Faces);
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Wrapper for callers that do not want a ref argument; the direction is copied into a
        /// local so the caller's variable is not passed by reference.
        /// </summary>
        public static List<FaceAndReference> FindPlannarFacesByDirection(Document doc, List<FaceAndReference> allFaces, XYZ searchDirection, Autodesk.Revit.DB.Transform t)
        {
            var searchDirectionTMP = searchDirection;
            return FindPlannarFacesByDirection(doc, ref searchDirectionTMP, t, allFaces);
        }
        /// <summary>
        /// Keeps faces whose normal matches the direction or its negation, so opposite sides of a
        /// member are both found, then sorts them along the direction. On failure the list is
        /// empty.
        /// </summary>
        public static List<FaceAndReference> FindPlannarFacesByDirection(Document doc, ref XYZ searchDirection, Autodesk.Revit.DB.Transform t, List<FaceAndReference> allFaces)
        {
            var result = new List<FaceAndReference>();
            try
            {
                // A ref parameter cannot be captured by a lambda in C#, so the direction and its
                // negation are copied into locals first.
                var searchDirectionTMP = searchDirection;
                var searchDirectionNegate = searchDirection.Negate();
                // Only planar faces are tested, and IsAlmostEqualTo compares normals within
                // Revit's tolerance rather than exactly.
                result = allFaces.Where(face => face.Face is PlanarFace).Select(face => new { face, FaceAsPlanar = face.Face as PlanarFace }).Where(b => b.face.GetNormal().IsAlmostEqualTo(searchDirectionTMP) || b.face.GetNormal().IsAlmostEqualTo(searchDirectionNegate)).Select(b => b.face).ToList();
                result = OrderFacesByDirection(doc, result, searchDirection);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Sorts faces by how far along the direction their origin lies. Each origin is projected
        /// onto an unbounded line through the world origin and measured against a point 10000 units
        /// along the direction. For direction (1,0,0), origins at x=2 and x=5 give distances of
        /// 9998 and 9995, so the face at x=5 comes first. On an exception the input order is
        /// returned.
        /// </summary>
        public static List<FaceAndReference> OrderFacesByDirection(Document doc, List<FaceAndReference> faces, XYZ direction)
        {
            try
            {
                var tstLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);
                var tstP = XYZ.Zero + direction * 10000;
                faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(tstLine, x.GetOrigin()).DistanceTo(tstP)).ToList();
            }
            catch { }
            return faces;
        }
        public static List<FaceAndReference> FilterOutByMaterial(Element element, List<FaceAndReference> allFacesByDirection)
        {
            // Walls skip the filter entirely, as do all elements when FILTER_BY_MATERIAL is off.
            if (!(element is Wall) && FILTER_BY_MATERIAL)
            {
                var resultAfter = new List<FaceAndReference>();
                var materialFound = new Dictionary<long, Autodesk.Revit.DB.Material>();
                var materials = ElementUtils.CollectorUtils.GetMaterials(element);
                foreach (var item in allFacesByDirection)
                {
                    var mat = ElementUtils.ElementInfoUtils.GetFaceMaterial(element.Document, item.Face);
                    // Faces whose material cannot be resolved are dropped whenever the filter
                    // runs.
                    if (mat != null)
                    {
                        if (!materialFound.ContainsKey(mat.Id.IntOrLong()))
                        {
                            materialFound.Add(mat.Id.IntOrLong(), mat);
                        }
                        // If the element reports no materials, any face with a resolved material
                        // is kept; otherwise the face material must match one of the element's
                        // materials by id.
                        if (materials.Count > 0)
                        {
                            if (materials.Any(x => x.Id == mat.Id))
                            {
                                resultAfter.Add(item);
                            }
                        }
                        else
                        {
                            resultAfter.Add(item);
                        }
                    }
                }
                allFacesByDirection = resultAfter;
            }
            return allFacesByDirection;
        }
        /// <summary>
        /// The bounding box is in the face's UV parameter space, and its two corners are evaluated
        /// into points on the face surface. These are not a component-wise 3D minimum and maximum,
        /// and no transform is applied. Both outputs stay null if anything throws.
        /// </summary>
        public static void GetFaceMinMax(FaceAndReference f, out XYZ min, out XYZ max)
        {
            min = null;
            max = null;
            try
            {
                var bb = f.Face.GetBoundingBox();
                min = f.Face.Evaluate(bb.Min);
                max = f.Face.Evaluate(bb.Max);
            }
            catch { }
        }
        /// <summary>
        /// For each edge in the selected loops, both adjacent faces are tested. IsValidJoinedFace
        /// rejects the main face itself and faces already recorded, so each neighbour appears once.
        /// </summary>
        public static List<JoinedFaceInfo> GetAllJoinedFaces(FaceAndReference mainFace, Document doc)
        {
            var result = new List<JoinedFaceInfo>();

            try
            {
                List<EdgeArray> arrays = GetNeededLoops(mainFace);

                foreach (EdgeArray eArray in arrays)
                {
                    if (eArray == null || eArray.IsEmpty) { continue; }
                    foreach (Edge edge in eArray)
                    {
                        var joinedFace0 = edge.GetFace(0);
                        var joinedFace1 = edge.GetFace(1);

                        if (IsValidJoinedFace(mainFace, result, joinedFace0, doc))
                        {
                            var a = new JoinedFaceInfo();
                            a.MainFace = mainFace;
                            // The neighbour is taken from the same geometry as the main face, so
                            // it inherits the main face's transform.
                            a.JoinedFace = new Geometry.DataClasses.FaceAndReference(joinedFace0, mainFace.T);
                            // The shared edge is stored in the PointAndItem. GetNeededLoop and
                            // GetNeededLoopsMainFace later read it back through
                            // EdgeJoin.Edge.Item.
                            a.EdgeJoin = new FaceAndReference(edge.Reference, new PointAndItem(null, edge, 0, null), mainFace.T);
                            result.Add(a);
                        }
                        if (IsValidJoinedFace(mainFace, result, joinedFace1, doc))
                        {
                            var a = new JoinedFaceInfo();
                            a.MainFace = mainFace;
                            a.JoinedFace = new Geometry.DataClasses.FaceAndReference(joinedFace1, mainFace.T);
                            a.EdgeJoin = new FaceAndReference(edge.Reference, new PointAndItem(null, edge, 0, null), mainFace.T);
                            result.Add(a);
                        }
                    }
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Chained version: the previous joined face becomes the new main face, and its loop is
        /// picked through GetNeededLoop. Each new joined face also records the stable string of the
        /// edge that connects it.
        /// </summary>
        public static List<JoinedFaceInfo> GetAllJoinedFaces(JoinedFaceInfo mainFace, Document doc)
        {
            var result = new List<JoinedFaceInfo>();

            try
            {
                List<EdgeArray> arrays = GetNeededLoops(mainFace);

                foreach (EdgeArray eArray in arrays)
                {
                    if (eArray == null || eArray.IsEmpty) { continue; }
                    foreach (Edge edge in eArray)
                    {
                        var joinedFace0 = edge.GetFace(0);
                        var joinedFace1 = edge.GetFace(1);
                        // Stays empty if the conversion throws; becomes null if the edge has no
                        // reference.
                        var refStable = string.Empty;
                        try
                        {
                            refStable = edge.Reference?.ConvertToStableRepresentation(doc);
                        }
                        catch { }
                        if (IsValidJoinedFace(mainFace.JoinedFace, result, joinedFace0, doc))
                        {
                            var a = new JoinedFaceInfo();
                            a.MainFace = mainFace.JoinedFace;
                            a.JoinedFace = new Geometry.DataClasses.FaceAndReference(joinedFace0, mainFace.JoinedFace.T) { 
                                EdgeJoinStableRepresentation = refStable
                            };
                            a.EdgeJoin = new FaceAndReference(edge.Reference, new PointAndItem(null, edge, 0, null), mainFace.JoinedFace.T);
                            result.Add(a);
                        }
                        if (IsValidJoinedFace(mainFace.JoinedFace, result, joinedFace1, doc))
                        {
                            var a = new JoinedFaceInfo();
                            a.MainFace = mainFace.JoinedFace;
                            a.JoinedFace = new Geometry.DataClasses.FaceAndReference(joinedFace1, mainFace.JoinedFace.T)
                            {
                                EdgeJoinStableRepresentation = refStable
                            };
                            a.EdgeJoin = new FaceAndReference(edge.Reference, new PointAndItem(null, edge, 0, null), mainFace.JoinedFace.T);
                            result.Add(a);
                        }
                    }
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// For a face with more than one loop, each loop's outline is built from its edge endpoints
        /// and every loop is returned. A single-loop face, or any failure, falls back to the
        /// longest loop.
        /// </summary>
        private static List<EdgeArray> GetNeededLoops(FaceAndReference mainFace)
        {
            var result = new List<EdgeArray>();

            try
            {
                if (mainFace.Face.EdgeLoops.Size > 1)
                {
                    var loops = new List<EdgeArray>();
                    foreach (EdgeArray eArray in mainFace.Face.EdgeLoops)
                    {
                        loops.Add(eArray);
                    }

                    var loopsBBs = new List<Tuple<Autodesk.Revit.DB.Outline, EdgeArray>>();
                    foreach (EdgeArray eArray in loops)
                    {
                        var points = new List<XYZ>();
                        foreach (Edge edge in eArray)
                        {
                            var curve = edge.AsCurve();
                            points.Add(CurveUtils.GetEndPoint(curve, 0));
                            points.Add(CurveUtils.GetEndPoint(curve, 1));
                        }
                        // The outline is seeded with the first edge's two endpoints and then grown
                        // by the rest; a loop always yields at least two points.
                        var bb = new Autodesk.Revit.DB.Outline(points[0], points[1]);
                        for (int i = 2; i < points.Count; i++)
                        {
                            bb.AddPoint(points[i]);
                        }
                        loopsBBs.Add(new Tuple<Autodesk.Revit.DB.Outline, EdgeArray>(bb, eArray));
                    }
                    var isInter = true;
                    for (int i = 0; i < loopsBBs.Count - 1; i++)
                    {
                        for (int j = i + 1; j < loopsBBs.Count; j++)
                        {
                            var interBBs = loopsBBs[i].Item1.Intersects(loopsBBs[j].Item1, 0);
                        }
                    }
                    if (isInter)
                    {
                        return loopsBBs.Select(x => x.Item2).ToList();
                    }

                }
            }
            catch { }
            // Reached for single-loop faces or after an exception.
            var longest = CurveArrayUtils.GetLongestEdgeLoop(mainFace.Face.EdgeLoops);

            return new List<EdgeArray> { longest };
        }

        public static List<EdgeArray> GetNeededLoops(JoinedFaceInfo mainFace)
        {
            return new List<EdgeArray> { GetNeededLoop(mainFace, out _) };
        }
        /// <summary>
        /// On the joined face, returns the loop that contains the connecting edge, found by
        /// comparing stable strings built with DOCUMENT. foundOnJoined is true only in that case;
        /// otherwise the longest loop is returned.
        /// </summary>
        public static EdgeArray GetNeededLoop(JoinedFaceInfo mainFace, out bool foundOnJoined)
        {
            foundOnJoined = false;
            var result = new EdgeArray();
            try
            {
                if (mainFace.JoinedFace.Face.EdgeLoops.Size > 1)
                {
                    // The connecting edge is the one stored in EdgeJoin by GetAllJoinedFaces.
                    var connectorRefStable = mainFace.EdgeJoin.Edge.Item.Reference.ConvertToStableRepresentation(DOCUMENT);
                    var loops = new List<EdgeArray>();
                    foreach (EdgeArray eArray in mainFace.JoinedFace.Face.EdgeLoops)
                    {
                        foreach (var e in eArray)
                        {
                            if (((Edge)e).Reference.ConvertToStableRepresentation(DOCUMENT) == connectorRefStable)
                            {
                                foundOnJoined = true;
                                return eArray;
                            }
                        }
                        
                    }
                    
                }
            }
            catch { }
            return CurveArrayUtils.GetLongestEdgeLoop(mainFace.JoinedFace.Face.EdgeLoops);
        }

        /// <summary>
        /// Same lookup as GetNeededLoop, but on the main face. It returns a one-element list,
        /// falling back to the longest loop when the connecting edge is not found or a conversion
        /// throws.
        /// </summary>
        public static List<EdgeArray> GetNeededLoopsMainFace(JoinedFaceInfo mainFace)
        {
            var result = new List<EdgeArray>();
            try
            {
                if (mainFace.MainFace.Face.EdgeLoops.Size > 1)
                {
                    var connectorRefStable = mainFace.EdgeJoin.Edge.Item.Reference.ConvertToStableRepresentation(DOCUMENT);
                    var loops = new List<EdgeArray>();
                    foreach (EdgeArray eArray in mainFace.MainFace.Face.EdgeLoops)
                    {
                        foreach (var e in eArray)
                        {
                            if (((Edge)e).Reference.ConvertToStableRepresentation(DOCUMENT) == connectorRefStable)
                            {
                                result.Add(eArray);
                                return result;
                            }
                        }

                    }

                }
            }
            catch { }
            var longest = CurveArrayUtils.GetLongestEdgeLoop(mainFace.MainFace.Face.EdgeLoops);
            result = new List<EdgeArray> { longest };
            return result;
        }

        /// <summary>
        /// A face is valid only if it is non-null, differs from the main face and is not already
        /// recorded in result. Any exception during the comparison counts as invalid.
        /// </summary>
        private static bool IsValidJoinedFace(FaceAndReference face, List<JoinedFaceInfo> result, Autodesk.Revit.DB.Face f, Document doc)
        {
            var valid = false;
            try
            {
                if (f != null && !face.IsEqualTo(f, doc) && !result.Any(x => x.JoinedFace.IsEqualTo(f, doc)))
                {
                    valid = true;
                }
            }
            catch { }
            return valid;
        }
    }
}
