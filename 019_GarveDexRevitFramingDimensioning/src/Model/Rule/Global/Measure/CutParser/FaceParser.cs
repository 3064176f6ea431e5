/*
 * Finds closed rings of planar faces that run around a cut through an element and sorts each ring
 * into an opening or a hole. IsFaceInClosedInnerLoop keeps only faces whose normals lie in a given
 * plane. It then walks joined faces with ProceedSearchInLoop until a ring returns to its first
 * face, and keeps the ring only if IsInnerLoop finds element geometry in front of every face in
 * it. For each kept ring, GetCutType picks a probe point inside the ring, casts long lines both
 * ways along a direction and turns the hits into a cut type, a label position and up to two side
 * faces. Every method swallows its exceptions and returns what it has built so far, or a default
 * value.
 */
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.DataClasses;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using Autodesk.Revit.DB;
using RevitTransform = Autodesk.Revit.DB.Transform;
using PositionType = GarveDex.WorkshopDrawings.TextNote.PositionType;
using GarveDex.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser
{
    /// <summary>
    /// Holds no state: every member is static and works only through its arguments, though
    /// ProceedSearchInLoop appends to the loop list it is handed.
    /// </summary>
    public class FaceParser
    {
        /// <summary>
        /// get the cut type of selected closed inner loop faces
        /// </summary>
        public static List<ClosedFaceLoop> IsFaceInClosedInnerLoop(Element element, List<FaceAndReference> allFaces, Plane planePerpendicularToFacesToSearchFor, RevitTransform mainElementTransform, Options geometryOptions)
        {
            List<ClosedFaceLoop> closedInnerLoops = new List<ClosedFaceLoop>();

            // A failure anywhere in the search lands in the empty catch, so the caller gets the
            // loops collected before it instead of an exception, or an empty list if none closed.
            try
            {
                #region variables2

                // Joined-face lookups and the IsEqualTo face comparisons below all need the
                // element's document.
                Document doc = element.Document;

                #endregion variables2

                //filter faces forparent plane normal
                allFaces = allFaces.FindAll(x =>
                                   VectorUtils.GetVectorOnPlane(x.GetNormal(), planePerpendicularToFacesToSearchFor).IsAlmostEqualTo(x.GetNormal()));

                // The filter above keeps a face only when projecting its normal onto the plane
                // leaves it unchanged, so the normal lies in the plane and the face stands at a
                // right angle to it. facesToProcess is the same list object as the filtered
                // allFaces, so every removal below also shrinks the pool that the joined-face
                // filter checks. Faces used by an earlier ring, or dropped, cannot join a later
                // one.
                var facesToProcess = allFaces;

                // Each pass either removes a closed ring's faces or drops the face at index 0
                // together with any equal duplicates.
                while (facesToProcess.Count > 0)
                {
                    //get joined faces of first face in list
                    var joinedFacesOfFirstFace = FacesUtilities.GetAllJoinedFaces(facesToProcess[0], doc);

                    //filter geometry faces for function
                    joinedFacesOfFirstFace = joinedFacesOfFirstFace.FindAll(x =>
                                             allFaces.Any(y => y.IsEqualTo(x.JoinedFace, doc)));

                    //filter joined faces that are not parallel to plane directions
                    joinedFacesOfFirstFace = joinedFacesOfFirstFace.FindAll(x =>
                     VectorUtils.GetVectorOnPlane(x.JoinedFace.GetNormal(), planePerpendicularToFacesToSearchFor).IsAlmostEqualTo(x.JoinedFace.GetNormal()));

                    // The joined faces kept here are neighbours of the first face that are still
                    // in the pool and also have in-plane normals. With none, this face cannot
                    // start a ring.
                    if (joinedFacesOfFirstFace.Count > 0)
                    {
                        //List of Faces we search for
                        List<FaceAndReference> currentFacesInLoop = new List<FaceAndReference>();

                        //search planeclosed loop until no next joined face is found
                        FaceAndReference loopStartFace = joinedFacesOfFirstFace[0].JoinedFace;
                        // The ring list is seeded with the start face because ProceedSearchInLoop
                        // treats currentFacesInLoop[0] as the face the ring must lead back to.
                        currentFacesInLoop.Add(facesToProcess[0]);

                        // On success currentFacesInLoop holds every face the depth-first walk
                        // added, and all of them leave the pool together.
                        if (ProceedSearchInLoop(facesToProcess, facesToProcess[0], planePerpendicularToFacesToSearchFor, loopStartFace, currentFacesInLoop, doc))
                        {
                            //remove all faces inside closed loop
                            facesToProcess.RemoveAll(x => currentFacesInLoop.Any(y => y.IsEqualTo(x, doc)));

                            //closed inner loop
                            bool isInnerLoop = IsInnerLoop(element, currentFacesInLoop, mainElementTransform, geometryOptions);

                            // A ring with a face that has nothing of the element in front of it is
                            // discarded, but its faces have already left the pool.
                            if (isInnerLoop)
                            {
                                // pos and sideFaces are only placeholders; GetCutType overwrites
                                // both through its out parameters.
                                PositionType pos = PositionType.TopCenter;

                                List<FaceAndReference> sideFaces = new List<FaceAndReference>();

                                // The center plane is passed on, but with the default flags used
                                // here (center taken from one face, no eaCenter) it does not
                                // change the probe point.
                                Plane planeCrossingCutFacesInCenter = ElementCutsParser.GetCenterPlaneOfFaces(currentFacesInLoop, planePerpendicularToFacesToSearchFor.Normal);
                                TypeOfCut cutType = GetCutType(element, currentFacesInLoop, planePerpendicularToFacesToSearchFor, mainElementTransform, geometryOptions, out pos, out sideFaces, planeCrossingCutFacesInCenter);

                                // isInnerLoop is always true at this point, so every stored loop
                                // carries that flag.
                                closedInnerLoops.Add(new ClosedFaceLoop(currentFacesInLoop, isInnerLoop, mainElementTransform, cutType, pos, sideFaces));
                            }
                        }
                        else
                        {
                            // The walk from this face did not lead back to it, so only this face
                            // and its duplicates are dropped. Other faces the walk visited stay in
                            // the pool and get their own attempt.
                            var firstFace = facesToProcess[0];
                            facesToProcess.RemoveAll(x => x.IsEqualTo(firstFace, doc));
                        }
                    }
                    //remove all faces with no opposite face
                    else
                    {
                        // With no in-plane neighbour left in the pool, this face cannot be part of
                        // a ring and is dropped with any duplicates.
                        var firstFace = facesToProcess[0];
                        facesToProcess.RemoveAll(x => x.IsEqualTo(firstFace, doc));
                    }
                }
            }
            catch
            {
            }

            return closedInnerLoops;
        }

        /// <summary>
        /// detect cut type
        /// </summary>
        public static TypeOfCut GetCutType(Element element, List<FaceAndReference> currentFacesInLoop, Plane planePerpendicularToFacesToSearchFor, RevitTransform mainElementTransform, Options geometryOptions, out PositionType position, out List<FaceAndReference> sideFaces, Plane planeCrossingCutFacesInCenter, XYZ explicitDirection = null, bool calulateCenterFromSingleFace = true, XYZ eaCenter = null, bool useplane = false)
        {
            // The out values are set first so callers get an empty side-face list and TopCenter
            // even when an exception cuts the method short.
            sideFaces = new List<FaceAndReference>();

            // INVALID is what comes back when no probe point is found or an exception occurs
            // before classification.
            TypeOfCut result = TypeOfCut.INVALID;

            position = PositionType.TopCenter;

            try
            {
                #region variables

                XYZ centerFirstFace = null;

                #endregion variables

                // The probe point comes from one of three sources: a single loop face, a center
                // supplied by the caller, or the whole loop via GetCenterPointOfClosedLoop.
                if (calulateCenterFromSingleFace)
                {
                    //get downward faces for center calculation
                    if (eaCenter == null)
                    {
                        FaceAndReference middleFace = null;

                        try
                        {
                            // A face with exactly one edge loop has no holes in it. The last such
                            // face in the ring is preferred, and the ring's last face is the
                            // fallback.
                            middleFace = currentFacesInLoop.FindLast(x => x.Face.EdgeLoops.Size == 1);
                        }
                        catch
                        {
                        }
                        //if single face could not be found

                        if (middleFace == null)
                        {
                            middleFace = currentFacesInLoop.Last();
                        }

                        // The face center is pushed 0.02 along the face normal so the probe starts
                        // just off the face. For example, a center at (1,0,0) with normal (-1,0,0)
                        // gives (0.98,0,0).
                        centerFirstFace = FaceUtils.GetFaceCenter(middleFace.Face) + middleFace.GetNormal() * 0.02;
                    }
                    else
                    {
                        //is ea center because first face - use PlaneCenterCutFacesPlane
                        if (planeCrossingCutFacesInCenter != null && useplane)
                        {
                            // With useplane set, eaCenter is first dropped onto the center plane
                            // and then nudged 0.005 along the last face's normal.
                            centerFirstFace = ProjectionUtils.PointProjectionOnPlane(planeCrossingCutFacesInCenter, eaCenter) + currentFacesInLoop.Last().GetNormal() * 0.005;
                        }
                        else
                        {
                            // Without the plane, eaCenter is nudged 0.005 along the last face's
                            // normal as taken without its transform.
                            centerFirstFace = eaCenter + currentFacesInLoop.Last().GetNormalNotTransformed() * 0.005;
                        }
                    }
                }
                else
                {
                    //cutCenter
                    centerFirstFace = GetCenterPointOfClosedLoop(currentFacesInLoop, planeCrossingCutFacesInCenter, element.Document);
                }

                // A null center can only come from GetCenterPointOfClosedLoop; it leaves the
                // result INVALID and the side faces empty.
                if (centerFirstFace != null)
                {
                    // The lines run along the plane normal unless the caller supplies
                    // explicitDirection.
                    XYZ directionLine = planePerpendicularToFacesToSearchFor.Normal;
                    if (explicitDirection != null)
                    {
                        directionLine = explicitDirection;
                    }

                    XYZ centerFirstFaceInTransform = centerFirstFace;
                    // When a main element transform is given, the probe point is mapped through it
                    // before the lines are built.
                    if (mainElementTransform != null)
                    {
                        centerFirstFaceInTransform = mainElementTransform.OfPoint(centerFirstFaceInTransform);
                    }

                    List<Face> oFacesOfFirstLine = new List<Face>();
                    List<Face> oFacesOfSecondLine = new List<Face>();

                    //search inner loop
                    var line1 = LineUtils.NewLineBound(centerFirstFaceInTransform, centerFirstFaceInTransform + directionLine * 10000);
                    // Two lines of length 10000 start at the probe point, one along directionLine
                    // and one against it, and serve as rays in both directions.
                    var line2 = LineUtils.NewLineBound(centerFirstFaceInTransform, centerFirstFaceInTransform + directionLine.Negate() * 10000);

                    List<PointAndElement> intersectionPointsWithNoElementTransform = new List<PointAndElement>();
                    List<PointAndElement> intersectionPointsWithNoElementTransform2 = new List<PointAndElement>();

                    //t to null
                    RevitTransform t = null;

                    // Both lines are tested against the element's own geometry built with
                    // geometryOptions, and t starts as null.
                    List<XYZ> intersectionsOfFirstLine = IntersectionUtils.FindIntersectionsMethodEPP(line1, element, ref oFacesOfFirstLine, ref t, geometryOptions);
                    List<XYZ> intersectionsOfSecondLine = IntersectionUtils.FindIntersectionsMethodEPP(line2, element, ref oFacesOfSecondLine, ref t, geometryOptions);

                    List<Tuple<XYZ, Face>> faceIntersection1 = new List<Tuple<XYZ, Face>>();

                    try
                    {
                        // Points and faces are paired by index. If the point list is null, or the
                        // face list is shorter, the exception ends the pairing and the pairs made
                        // so far are kept.
                        for (int i = 0; i < intersectionsOfFirstLine.Count; i++)
                        {
                            faceIntersection1.Add(new Tuple<XYZ, Face>(intersectionsOfFirstLine[i], oFacesOfFirstLine[i]));
                        }
                    }
                    catch
                    {
                    }

                    List<Tuple<XYZ, Face>> faceIntersection2 = new List<Tuple<XYZ, Face>>();

                    try
                    {
                        for (int i = 0; i < intersectionsOfSecondLine.Count; i++)
                        {
                            faceIntersection2.Add(new Tuple<XYZ, Face>(intersectionsOfSecondLine[i], oFacesOfSecondLine[i]));
                        }
                    }
                    catch
                    {
                    }

                    // No hit on either side means nothing of the element lies along that axis in
                    // either direction, so the cut is an Opening.
                    if ((intersectionsOfFirstLine == null || (intersectionsOfFirstLine != null && intersectionsOfFirstLine.Count == 0)) &&
                        (intersectionsOfSecondLine == null || (intersectionsOfSecondLine != null && intersectionsOfSecondLine.Count == 0)))
                    {
                        result = TypeOfCut.Opening;
                    }
                    else
                    {
                        // A hit on at least one side makes the cut a Hole. The position records
                        // the empty side: no hit along directionLine gives BottomRight, no hit
                        // against it gives TopLeft, and hits both ways keep TopCenter.
                        result = TypeOfCut.Hole;

                        if (intersectionsOfFirstLine == null || (intersectionsOfFirstLine != null && intersectionsOfFirstLine.Count == 0))
                        {
                            position = PositionType.BottomRight;
                        }
                        else if (intersectionsOfSecondLine == null || (intersectionsOfSecondLine != null && intersectionsOfSecondLine.Count == 0))
                        {
                            position = PositionType.TopLeft;
                        }

                        try
                        {
                            // The hits are ordered by the comparer built for directionLine. The
                            // first planar face in that order becomes a side face, and non-planar
                            // hits are skipped.
                            PointAndElementComaparer pointAndElementComaparer = new PointAndElementComaparer(directionLine, element.Document);
                            faceIntersection1.Sort(pointAndElementComaparer);
                            var firstPlanar = faceIntersection1.Find(x => x.Item2 is PlanarFace);

                            if (firstPlanar != null)
                            {
                                Face side1 = firstPlanar.Item2;

                                if (side1 != null)
                                {
                                    // Side faces are given currentFacesInLoop[0].T, not a value
                                    // taken from the face they were found on.
                                    sideFaces.Add(new FaceAndReference(side1, currentFacesInLoop[0].T));
                                }
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            // The same step runs on the opposite side with the negated direction.
                            // A second side face is added only if a planar hit exists there, so
                            // sideFaces ends with zero, one or two faces.
                            PointAndElementComaparer pointAndElementComaparer = new PointAndElementComaparer(directionLine.Negate(), element.Document);
                            faceIntersection2.Sort(pointAndElementComaparer);
                            var firstPlanar = faceIntersection2.Find(x => x.Item2 is PlanarFace);

                            if (firstPlanar != null)
                            {
                                Face side2 = firstPlanar.Item2;

                                if (side2 != null)
                                {
                                    sideFaces.Add(new FaceAndReference(side2, currentFacesInLoop[0].T));
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Classifies a ring exactly as the Element overload does, but finds hits among the
        /// supplied allFaces through this class's FindIntersectionsMethodEPP instead of in an
        /// element's geometry. The ring's faces and mainElementTransform set the frame in which
        /// those faces are tested.
        /// </summary>
        public static TypeOfCut GetCutType(Document doc, List<FaceAndReference> allFaces, List<FaceAndReference> currentFacesInLoop, Plane planePerpendicularToFacesToSearchFor, RevitTransform mainElementTransform, Options geometryOptions, out PositionType position, out List<FaceAndReference> sideFaces, Plane planeCrossingCutFacesInCenter, XYZ explicitDirection = null, bool calulateCenterFromSingleFace = true, XYZ eaCenter = null, bool useplane = false)
        {
            sideFaces = new List<FaceAndReference>();

            TypeOfCut result = TypeOfCut.INVALID;

            position = PositionType.TopCenter;

            try
            {
                #region variables

                XYZ centerFirstFace = null;

                #endregion variables

                if (calulateCenterFromSingleFace)
                {
                    //get downward faces for center calculation
                    if (eaCenter == null)
                    {
                        FaceAndReference middleFace = null;

                        try
                        {
                            middleFace = currentFacesInLoop.FindLast(x => x.Face.EdgeLoops.Size == 1);
                        }
                        catch
                        {
                        }
                        //if single face could not be found

                        if (middleFace == null)
                        {
                            middleFace = currentFacesInLoop.Last();
                        }

                        centerFirstFace = FaceUtils.GetFaceCenter(middleFace.Face) + middleFace.GetNormal() * 0.02;
                    }
                    else
                    {
                        //is ea center because first face - use PlaneCenterCutFacesPlane
                        if (planeCrossingCutFacesInCenter != null && useplane)
                        {
                            centerFirstFace = ProjectionUtils.PointProjectionOnPlane(planeCrossingCutFacesInCenter, eaCenter) + currentFacesInLoop.Last().GetNormal() * 0.005;
                        }
                        else
                        {
                            centerFirstFace = eaCenter + currentFacesInLoop.Last().GetNormalNotTransformed() * 0.005;
                        }
                    }
                }
                else
                {
                    //cutCenter
                    centerFirstFace = GetCenterPointOfClosedLoop(currentFacesInLoop, planeCrossingCutFacesInCenter, doc);
                }

                if (centerFirstFace != null)
                {
                    XYZ directionLine = planePerpendicularToFacesToSearchFor.Normal;
                    if (explicitDirection != null)
                    {
                        directionLine = explicitDirection;
                    }

                    XYZ centerFirstFaceInTransform = centerFirstFace;
                    if (mainElementTransform != null)
                    {
                        centerFirstFaceInTransform = mainElementTransform.OfPoint(centerFirstFaceInTransform);
                    }

                    List<Face> oFacesOfFirstLine = new List<Face>();
                    List<Face> oFacesOfSecondLine = new List<Face>();

                    //search inner loop
                    var line1 = LineUtils.NewLineBound(centerFirstFaceInTransform, centerFirstFaceInTransform + directionLine * 10000);
                    var line2 = LineUtils.NewLineBound(centerFirstFaceInTransform, centerFirstFaceInTransform + directionLine.Negate() * 10000);

                    List<PointAndElement> intersectionPointsWithNoElementTransform1 = new List<PointAndElement>();
                    List<PointAndElement> intersectionPointsWithNoElementTransform2 = new List<PointAndElement>();

                    // mainElementTransform is passed on as t. The probe point mapped forward above
                    // is therefore taken back by its inverse before the faces are tested, and each
                    // hit is mapped forward again.
                    List<XYZ> intersectionsOfFirstLine = FindIntersectionsMethodEPP(line1, allFaces, doc, ref oFacesOfFirstLine, mainElementTransform);
                    List<XYZ> intersectionsOfSecondLine = FindIntersectionsMethodEPP(line2, allFaces, doc, ref oFacesOfSecondLine, mainElementTransform);

                    List<Tuple<XYZ, Face>> faceIntersection1 = new List<Tuple<XYZ, Face>>();

                    try
                    {
                        for (int i = 0; i < intersectionsOfFirstLine.Count; i++)
                        {
                            faceIntersection1.Add(new Tuple<XYZ, Face>(intersectionsOfFirstLine[i], oFacesOfFirstLine[i]));
                        }
                    }
                    catch
                    {
                    }

                    List<Tuple<XYZ, Face>> faceIntersection2 = new List<Tuple<XYZ, Face>>();

                    try
                    {
                        for (int i = 0; i < intersectionsOfSecondLine.Count; i++)
                        {
                            faceIntersection2.Add(new Tuple<XYZ, Face>(intersectionsOfSecondLine[i], oFacesOfSecondLine[i]));
                        }
                    }
                    catch
                    {
                    }

                    // Classification and side-face selection from here on follow the same rules as
                    // the Element overload.
                    if ((intersectionsOfFirstLine == null || (intersectionsOfFirstLine != null && intersectionsOfFirstLine.Count == 0)) &&
                        (intersectionsOfSecondLine == null || (intersectionsOfSecondLine != null && intersectionsOfSecondLine.Count == 0)))
                    {
                        result = TypeOfCut.Opening;
                    }
                    else
                    {
                        result = TypeOfCut.Hole;

                        if (intersectionsOfFirstLine == null || (intersectionsOfFirstLine != null && intersectionsOfFirstLine.Count == 0))
                        {
                            position = PositionType.BottomRight;
                        }
                        else if (intersectionsOfSecondLine == null || (intersectionsOfSecondLine != null && intersectionsOfSecondLine.Count == 0))
                        {
                            position = PositionType.TopLeft;
                        }

                        try
                        {
                            PointAndElementComaparer pointAndElementComaparer = new PointAndElementComaparer(directionLine, doc);
                            faceIntersection1.Sort(pointAndElementComaparer);
                            var firstPlanar = faceIntersection1.Find(x => x.Item2 is PlanarFace);

                            if (firstPlanar != null)
                            {
                                Face side1 = firstPlanar.Item2;

                                if (side1 != null)
                                {
                                    sideFaces.Add(new FaceAndReference(side1, currentFacesInLoop[0].T));
                                }
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            PointAndElementComaparer pointAndElementComaparer2 = new PointAndElementComaparer(directionLine.Negate(), doc);
                            faceIntersection2.Sort(pointAndElementComaparer2);
                            var firstPlanar = faceIntersection2.Find(x => x.Item2 is PlanarFace);

                            if (firstPlanar != null)
                            {
                                Face side2 = firstPlanar.Item2;

                                if (side2 != null)
                                {
                                    sideFaces.Add(new FaceAndReference(side2, currentFacesInLoop[0].T));
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns Intersections and faces
        /// </summary>
        public static List<XYZ> FindIntersectionsMethodEPP(Curve oCurve, List<FaceAndReference> allFaces, Document doc, ref List<Face> oFaces, RevitTransform t)
        {
            // Hit points and their faces are appended in step, so intersectionPoints[i] belongs to
            // oFaces[i]. oFaces is added to, never cleared, and the callers here pass a fresh
            // list.
            List<XYZ> intersectionPoints = new List<XYZ>();

            // Any exception returns the hits found before it.
            try
            {
                #region variables2

                var curveInTransform = oCurve;

                // With a transform, the curve is moved into the faces' own frame by t.Inverse, so
                // each face is tested as stored.
                if (t != null)
                {
                    if (oCurve.IsBound)
                    {
                        // A bound curve is rebuilt as a straight line between its two transformed
                        // end points.
                        curveInTransform = LineUtils.NewLineBound(t.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 0)), t.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 1)));
                    }
                    else
                    {
                        // An unbound curve is rebuilt from its point at parameter 0 and its Line
                        // direction. A curve that is not a Line makes the cast null, and the
                        // exception ends the search.
                        curveInTransform = LineUtils.NewLineUnbound(t.Inverse.OfPoint(oCurve.Evaluate(0, false)), t.Inverse.OfVector((oCurve as Line).Direction));
                    }
                }

                #endregion variables2

                foreach (var face in allFaces)
                {
                    var faceNotTransfomed = face.Face;
                    IntersectionResultArray result = null;

                    // Only an Overlap result adds points; any other comparison result adds nothing
                    // for this face.
                    var intersectionResult = faceNotTransfomed.Intersect(curveInTransform, out result);

                    if (intersectionResult == SetComparisonResult.Overlap)
                    {
                        IEnumerator i = result.GetEnumerator();

                        while (i.MoveNext())
                        {
                            if (i.Current is IntersectionResult res)
                            {
                                if (res.XYZPoint != null)
                                {
                                    XYZ p = res.XYZPoint;

                                    // Each hit is mapped back with t, so callers receive points in
                                    // the same frame as the curve they passed.
                                    intersectionPoints.Add(t != null ? t.OfPoint(p) : p);
                                    oFaces.Add(faceNotTransfomed);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Gets the Center Point of an closed loop of faces / stucturalModel
        /// </summary>
        private static XYZ GetCenterPointOfClosedLoop(List<FaceAndReference> currentFacesInLoop, Plane planeCrossingCutFacesInCenter, Document doc)
        {
            // null comes back when no point can be built or an exception occurs.
            XYZ result = null;

            List<FaceAndReference> orientatedFacesOnloop = null;

            try
            {
                List<Tuple<Plane, bool>> facesInLoopAsPlane = new List<Tuple<Plane, bool>>();

                //get faces and check if orientated correct
                foreach (var face in currentFacesInLoop)
                {
                    // Each face becomes a plane through its center, with the face normal as the
                    // plane normal.
                    Plane plane = PlaneUtils.NewPlane(face.GetNormal(), FaceUtils.GetFaceCenter(face.Face));

                    bool orientatedCorrect = true;

                    if (orientatedFacesOnloop != null)
                    {
                        if (orientatedFacesOnloop.Count > 0 && !orientatedFacesOnloop.Any(x => x.IsEqualTo(face, doc)))
                        {
                            orientatedCorrect = false;
                        }
                    }

                    facesInLoopAsPlane.Add(new Tuple<Plane, bool>(plane, orientatedCorrect));
                }

                List<XYZ> points = new List<XYZ>();

                XYZ startpoint = facesInLoopAsPlane[0].Item1.Origin;

                // Each face plane is paired with the next one's, wrapping from the last face back
                // to the first, so a ring of n faces yields at most n points.
                for (int i = 0; i < facesInLoopAsPlane.Count; i++)
                {
                    Plane plane1 = facesInLoopAsPlane[i].Item1;

                    Plane plane2 = facesInLoopAsPlane[0].Item1;

                    if (i != facesInLoopAsPlane.Count - 1)
                    {
                        plane2 = facesInLoopAsPlane[i + 1].Item1;
                    }

                    // A line from the next plane's origin along its X axis, then along its Y axis,
                    // is intersected with the current plane. The X result is preferred, and the Y
                    // result is used only when X gives none.
                    var linePlaneIntersection = IntersectionUtils.LinePlaneIntersection(plane1, plane2.Origin, plane2.Origin + plane2.XVec * 10);
                    var linePlaneIntersection2 = IntersectionUtils.LinePlaneIntersection(plane1, plane2.Origin, plane2.Origin + plane2.YVec * 10);

                    // When neither line meets the current plane and the two normals are parallel,
                    // whether they face the same way or opposite ways, the last point found is
                    // projected onto the next plane instead. For the very first pair there is no
                    // point yet, so nothing is added.
                    if (linePlaneIntersection == null && linePlaneIntersection2 == null && VectorUtils.IsVectorsEqualAnySide(plane1.Normal, plane2.Normal))
                    {
                        if (points.Count > 0)
                        {
                            points.Add(ProjectionUtils.PointProjectionOnPlane(plane2, points.Last()));

                            continue;
                        }
                    }

                    if (linePlaneIntersection != null)
                    {
                        points.Add(linePlaneIntersection);
                    }

                    if (linePlaneIntersection2 != null && linePlaneIntersection == null)
                    {
                        points.Add(linePlaneIntersection2);
                    }
                }

                // If a single face produced no point, its center nudged 0.02 along its normal is
                // used instead.
                if (currentFacesInLoop.Count == 1 && points.Count == 0)
                {
                    points.Add(FaceUtils.GetFaceCenter(currentFacesInLoop[0].Face) + currentFacesInLoop[0].GetNormal() * 0.02);
                }

                // Projecting every point onto the center plane keeps the resulting average in that
                // plane.
                if (planeCrossingCutFacesInCenter != null)
                {
                    List<XYZ> projectedPoints = new List<XYZ>();

                    foreach (var item in points)
                    {
                        projectedPoints.Add(ProjectionUtils.PointProjectionOnPlane(planeCrossingCutFacesInCenter, item));
                    }

                    points = projectedPoints;
                }

                // The center is the plain average of the points. For example, (0,0,0), (2,0,0),
                // (2,0,1) and (0,0,1) average to (1,0,0.5).
                if (points.Count >= 1)
                {
                    XYZ centerPoint = XYZ.Zero;

                    foreach (var p in points)
                    {
                        centerPoint += p;
                    }

                    centerPoint /= points.Count;

                    // For three-face loops with three points, the average is replaced by the
                    // midpoint of the first two points shifted 0.1 along the first face's normal.
                    if (currentFacesInLoop.Count == 3 && points.Count == 3)
                    {
                        centerPoint = (points[0] + points[1]) / 2 + currentFacesInLoop[0].GetNormal() * 0.1;
                    }
                    // The same applies to two faces with two points. For example, (0,0,0) and
                    // (2,0,0) with normal (0,1,0) give (1,0.1,0).
                    if (currentFacesInLoop.Count == 2 && points.Count == 2)
                    {
                        centerPoint = (points[0] + points[1]) / 2 + currentFacesInLoop[0].GetNormal() * 0.1;
                    }

                    return centerPoint;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Is in Inner Loop.
        /// </summary>
        public static bool IsInnerLoop(Element element, List<FaceAndReference> currentFacesInLoop, RevitTransform mainElementTransform, Options geometryOptions)
        {
            // The result starts true, so an empty face list yields true. Any face whose line finds
            // nothing returns false at once, and an exception also gives false.
            bool returnbool = true;

            try
            {
                #region variables2

                #endregion variables2

                foreach (var faceAndRef in currentFacesInLoop)
                {
                    //line 1
                    BoundingBoxUV bb = faceAndRef.Face.GetBoundingBox();
                    // The UV midpoint of the face's bounding box is used. For example, U from 0 to
                    // 4 and V from 2 to 6 gives (2,4).
                    UV uv = new UV((bb.Max.U - bb.Min.U) / 2 + bb.Min.U, (bb.Max.V - bb.Min.V) / 2 + bb.Min.V);
                    ProjectionUtils.GetPointProjected(faceAndRef.Face, faceAndRef.GetNormal());
                    var pointOnLoopFaceEvalutated = faceAndRef.Face.Evaluate(uv);
                    var pointNotTransfomed = FaceUtils.GetNotTransformedOrigin(faceAndRef.Face);

                    // The evaluated point is moved 0.01 along the face normal so the line starts
                    // just off the face.
                    XYZ firstIntersectionPoint = pointOnLoopFaceEvalutated + FaceUtils.GetNormal(faceAndRef.Face, pointNotTransfomed) * 0.01;
                    XYZ directionFirstFace = faceAndRef.GetNormal();

                    if (mainElementTransform != null)
                    {
                        firstIntersectionPoint = mainElementTransform.OfPoint(firstIntersectionPoint);
                    }

                    // A 10000-long line goes out along the face normal and is tested against the
                    // element's geometry. At least one hit is needed for the face to pass.
                    var line1 = LineUtils.NewLineBound(firstIntersectionPoint, firstIntersectionPoint + directionFirstFace * 10000);

                    List<Face> oFacesOfFirstLine = new List<Face>();
                    RevitTransform t = null;

                    //intersection calcs #INTERSECT #OPTION
                    List<XYZ> intersectionsOfFirstLine = IntersectionUtils.FindIntersectionsMethodEPP(line1, element, ref oFacesOfFirstLine, ref t, geometryOptions);

                    if (intersectionsOfFirstLine == null)
                    {
                        return false;
                    }

                    if (intersectionsOfFirstLine.Count == 0)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                returnbool = false;
            }

            return returnbool;
        }

        /// <summary>
        /// Runs the same per-face test as the other IsInnerLoop, except that each line direction is
        /// first projected onto plane.
        /// </summary>
        public static bool IsInnerLoop(Element element, List<FaceAndReference> currentFacesInLoop, RevitTransform mainElementTransform, Options geometryOptions, Plane plane)
        {
            bool returnbool = true;

            try
            {
                #region variables2

                #endregion variables2

                foreach (var faceAndRef in currentFacesInLoop)
                {
                    //line 1
                    BoundingBoxUV bb = faceAndRef.Face.GetBoundingBox();
                    UV uv = new UV((bb.Max.U - bb.Min.U) / 2 + bb.Min.U, (bb.Max.V - bb.Min.V) / 2 + bb.Min.V);
                    var pointOnLoopFaceEvalutated = faceAndRef.Face.Evaluate(uv);
                    var pointNotTransfomed = FaceUtils.GetNotTransformedOrigin(faceAndRef.Face);
                    XYZ firstIntersectionPoint = pointOnLoopFaceEvalutated + FaceUtils.GetNormal(faceAndRef.Face, pointNotTransfomed) * 0.01;

                    XYZ directionFirstFace = faceAndRef.GetNormal();

                    // The projection removes the normal's component along the plane's normal. A
                    // normal already lying in the plane is unchanged.
                    directionFirstFace = VectorUtils.GetVectorOnPlane(directionFirstFace, plane);

                    if (mainElementTransform != null)
                    {
                        firstIntersectionPoint = mainElementTransform.OfPoint(firstIntersectionPoint);
                    }

                    var line1 = LineUtils.NewLineBound(firstIntersectionPoint, firstIntersectionPoint + directionFirstFace * 10000);

                    List<Face> oFacesOfFirstLine = new List<Face>();
                    RevitTransform t = null;

                    //intersection calcs #INTERSECT #OPTION
                    var intersectionsOfFirstLine = IntersectionUtils.FindIntersectionsMethodEPP(line1, element, ref oFacesOfFirstLine, ref t, geometryOptions);

                    if (intersectionsOfFirstLine == null)
                    {
                        return false;
                    }
                    if (intersectionsOfFirstLine.Count == 0)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                returnbool = false;
            }

            return returnbool;
        }

        /// <summary>
        /// search joined faces in the plane and if joined faces are 90 degree search direction as start
        /// </summary>
        private static bool ProceedSearchInLoop(List<FaceAndReference> allFaces, FaceAndReference currentFace, Plane planePerpendicularToFacesToSearchFor, FaceAndReference loopStartFace, List<FaceAndReference> currentFacesInLoop, Document doc)
        {
            // Walks depth first. It returns true once it reaches a face whose in-pool, in-plane
            // neighbours include the ring's first face and are all already in the ring. An
            // exception counts as no ring.
            try
            {
                var innerJoinedFaces = FacesUtilities.GetAllJoinedFaces(currentFace, doc);

                //filter geometry faces for function
                innerJoinedFaces = innerJoinedFaces.FindAll(x =>
                                         allFaces.Any(y => y.IsEqualTo(x.JoinedFace, doc)));

                //filter joined faces that are not parallel to plane directions
                innerJoinedFaces = innerJoinedFaces.FindAll(x =>
                 VectorUtils.GetVectorOnPlane(x.JoinedFace.GetNormal(), planePerpendicularToFacesToSearchFor).IsAlmostEqualTo(x.JoinedFace.GetNormal()));

                // Example with faces A, B, C and D joined in a ring and the list starting as [A].
                // From A the neighbours are B and D; A is not among them, so B is added and the
                // walk recurses. From B, A is present but C is not yet in the list, so C is added.
                // From C, D is added. From D the neighbours C and A are both in [A,B,C,D], so true
                // comes back up the chain.
                foreach (var innerJoinedFace in innerJoinedFaces)
                {
                    // This test does not depend on innerJoinedFace. It is rerun on every pass
                    // because a failed recursive call may have added faces, which can make it true
                    // on a later pass.
                    if (innerJoinedFaces.Any(x => x.JoinedFace.IsEqualTo(currentFacesInLoop[0], doc)) &&
                        innerJoinedFaces.All(x => currentFacesInLoop.Any(y => y.IsEqualTo(x.JoinedFace, doc))))
                    {
                        return true;
                    }

                    // Faces already in the list are skipped, which keeps the recursion from
                    // cycling. Faces added on a branch that fails stay in the list, so on success
                    // it holds every face visited.
                    if (!currentFacesInLoop.Any(y => y.IsEqualTo(innerJoinedFace.JoinedFace, doc)))
                    {
                        currentFacesInLoop.Add(innerJoinedFace.JoinedFace);

                        if (ProceedSearchInLoop(allFaces, innerJoinedFace.JoinedFace, planePerpendicularToFacesToSearchFor, loopStartFace, currentFacesInLoop, doc))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached when every neighbour has been tried without closing the ring.
            return false;
        }
    }
}
