/*
 * Derives six bounding planes for a Revit element from the planar faces it shows in a view. It can
 * also cut the element's largest solid near its main front and back faces, so that the cut-out
 * pieces can adjust those planes. The constructor runs GetViewFaces, which fills the shared
 * AllFaces list and Transformation, so a new instance is ready for GetBoundingPlanes.
 * GetBoundingPlanes works through three axes and pairs each axis's extreme points with faces to
 * build ElementSidePlane objects. When cutting is enabled, the planes are then passed through
 * FrontCuttingPlanes. Nearly every step sits in an empty catch, so failures show up as null planes
 * or an unchanged face list rather than exceptions.
 */
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.SolidUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using GarveDex.Utilities.Extensions;
using	Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TextNote = GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
    /// <summary>
    /// Holds the element, its collected faces and the transform used to move between face
    /// coordinates and the coordinates the extreme-point search works in.
    /// </summary>
    public class ElementBoundingPlanes: CutParserBase
    {
        /// <summary>
        /// Static, so it is shared by every instance. When true, GetViewFaces may cut solids and
        /// GetBoundingPlanes passes its result to FrontCuttingPlanes.
        /// </summary>
        public static bool IS_CUTTING_SOLIDS = true;

        /// <summary>
        /// Filled by GetViewFaces and shrunk by Cut, which removes entries that match faces of the
        /// cut solid. It stays null if the view passed in was null.
        /// </summary>
        public List<FaceAndReference> AllFaces;
        public Element Elem;
        public Document Doc;
        public PositionVectors Pv;
        public CopiedGeometryHelper h;
        public Options GeometryOptions;
        /// <summary>
        /// Replaced in GetViewFaces by the geometry helper's transform and reset to identity if
        /// that is null. ConvertEdgeP uses its inverse.
        /// </summary>
        public Transform Transformation = Transform.Identity;

        /// <summary>
        /// Stays null unless CutSolids finds a front and back face pair, so ApplyFrontViewPlanes
        /// and Cut depend on it being set first.
        /// </summary>
        public CuttingPlanes FrontCuttingPlanes;

        /// <summary>
        /// Front-elevation vectors derived from Pv, rotated front-to-top for floor-like elements.
        /// They set the directions of the cutting profile in Cut.
        /// </summary>
        PositionVectors pvFront;

        bool IsFloorLike = false;
        /// <summary>
        /// Either el or v must be non-null, because with el null the document is read from
        /// v.Document. Faces are gathered immediately, so construction does the geometry work.
        /// </summary>
        public ElementBoundingPlanes(Element el, View v, Transform assemblyTransform = null,bool ShowErrorIfNoSolid = false)
        {
            Elem = el;
            if (el != null)
            {
                Doc = el.Document;
            }
            else
            {
                Doc = v.Document;
            }
            // The assembly transform, possibly null, is handed straight to PositionVectors and
            // defines the Front/Top/Right axes used by every later search.
            Pv = new PositionVectors(assemblyTransform);
            GetViewFaces(v,ShowErrorIfNoSolid);
        }

        /// <summary>
        /// Runs the same pass three times, for the Front, Top and Right axes. Each pass takes the
        /// faces whose normal is parallel to the axis, gets two most-distant points along it, and
        /// looks for an axis-parallel face containing each point. A matched face gives a plane
        /// through its origin, flagged false, and its bounding faces are the parallel faces within
        /// 0.01 of that plane. An unmatched point gives a plane through the point itself, flagged
        /// true. In that case the bounding faces are any faces containing the point, each tagged
        /// with the point, minus faces lying along the axis.
        /// </summary>
        public ElementPlanes GetBoundingPlanes(out ElementBoundingFaces boundingFaces)
        {
            boundingFaces = new ElementBoundingFaces();
            ElementPlanes result = null;
            try
            {
                List<FaceAndReference> faces = GetFacesByDirection(Pv.Front);


                ElementSidePlane backPlane = null;
                ElementSidePlane frontPlane = null;

                // These reference planes pass through the origin. They are used only for their
                // normals, to test whether a face normal lies flat in the plane, which means it is
                // perpendicular to the axis.
                Plane leftPlaneMain = PlaneUtils.NewPlane(Pv.Left, XYZ.Zero);
                Plane topPlaneMain = PlaneUtils.NewPlane(Pv.Top, XYZ.Zero);
                Plane topPlaneReal = PlaneUtils.NewPlane(Pv.Top, XYZ.Zero);
                topPlaneMain = leftPlaneMain;
                topPlaneMain = PlaneUtils.NewPlane(Pv.Front, XYZ.Zero);
                try
                {
                    PointAndItem mdp0 = null;
                    PointAndItem mdp1 = null;
                    // The first returned point (mdp0) defines the Back plane and the second (mdp1)
                    // defines the Front plane. Both are mapped through the inverse of
                    // Transformation before being tested against face geometry.
                    EdgeUtils.GetMostDistantPointsByDirection(Doc, AllFaces, Pv.Front, Transformation, ref mdp0, ref mdp1);
                    FaceAndReference findFront = faces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                    FaceAndReference findBack = faces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));

                    if (findFront != null)
                    {

                        XYZ p0 = findFront.GetOrigin();
                        backPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Back, p0), false);
                        // 0.01 is in Revit internal length units (feet), about 3 mm. A face counts
                        // as lying on the plane when its origin is that close to its own
                        // projection.
                        boundingFaces.BackFaces = faces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(backPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp0 != null)
                    {
                        // The true flag records that the plane came from a bare extreme point
                        // rather than from a matched face.
                        backPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Back, mdp0.Point), true);
                        boundingFaces.BackFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                        boundingFaces.BackFaces.ForEach(x => x.Edge = mdp0);
                        // Example: with Front as the X axis, a face whose normal is (0,1,0) keeps
                        // its normal when projected onto the plane with normal X, so it is
                        // dropped. A face with normal (1,0,0) stays.
                        boundingFaces.BackFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), topPlaneMain).IsAlmostEqualTo(x.GetNormal()));
                    }
                    if (findBack != null)
                    {
                        XYZ p1 = findBack.GetOrigin();
                        frontPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Front, p1), false);
                        boundingFaces.FrontFaces = faces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(frontPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp1 != null)
                    {
                        frontPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Front, mdp1.Point), true);
                        boundingFaces.FrontFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));
                        boundingFaces.FrontFaces.ForEach(x => x.Edge = mdp1);
                        boundingFaces.FrontFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), topPlaneMain).IsAlmostEqualTo(x.GetNormal()));
                    }
                }
                catch
                {
                }


                // The Top pass follows the same pattern. Its first point becomes Bottom and its
                // second becomes Top.
                List<FaceAndReference> topDirectionFaces = GetFacesByDirection(Pv.Top);


                ElementSidePlane bottomPlane = null;
                ElementSidePlane topPlane = null;

                try
                {
                    PointAndItem mdp0 = null;
                    PointAndItem mdp1 = null;
                    EdgeUtils.GetMostDistantPointsByDirection(Doc, AllFaces, Pv.Top, Transformation, ref mdp0, ref mdp1);
                    FaceAndReference findFront = topDirectionFaces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                    FaceAndReference findBack = topDirectionFaces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));

                    if (findFront != null)
                    {
                        XYZ p0 = findFront.GetOrigin();
                        bottomPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Bottom, p0), false);
                        boundingFaces.BottomFaces = topDirectionFaces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(bottomPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp0 != null)
                    {
                        bottomPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Bottom, mdp0.Point), true);
                        boundingFaces.BottomFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                        boundingFaces.BottomFaces.ForEach(x => x.Edge = mdp0);
                        // Faces whose normal is horizontal relative to Pv.Top are removed, leaving
                        // only faces with some upward or downward component.
                        boundingFaces.BottomFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), topPlaneReal).IsAlmostEqualTo(x.GetNormal()));
                    }
                    if (findBack != null)
                    {
                        XYZ p1 = findBack.GetOrigin();
                        topPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Top, p1), false);
                        boundingFaces.TopFaces = topDirectionFaces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(topPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp1 != null)
                    {
                        topPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Top, mdp1.Point), true);
                        boundingFaces.TopFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));
                        boundingFaces.TopFaces.ForEach(x => x.Edge = mdp1);
                        boundingFaces.TopFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), topPlaneReal).IsAlmostEqualTo(x.GetNormal()));
                    }
                }
                catch
                {
                }


                // The Right pass gives Left from the first point and Right from the second. Faces
                // perpendicular to the Left normal are filtered out.
                List<FaceAndReference> rightDirectionFaces = GetFacesByDirection(Pv.Right);


                ElementSidePlane leftPlane = null;
                ElementSidePlane rightPlane = null;

                try
                {
                    PointAndItem mdp0 = null;
                    PointAndItem mdp1 = null;
                    EdgeUtils.GetMostDistantPointsByDirection(Doc, AllFaces, Pv.Right, Transformation, ref mdp0, ref mdp1);
                    FaceAndReference findFront = rightDirectionFaces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                    FaceAndReference findBack = rightDirectionFaces.Find(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));

                    if (findFront != null)
                    {
                        XYZ p0 = findFront.GetOrigin();
                        leftPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Left, p0), false);
                        boundingFaces.LeftFaces = rightDirectionFaces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(leftPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp0 != null)
                    {
                        leftPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Left, mdp0.Point), true);
                        boundingFaces.LeftFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp0.Point), PointUtils.DefaultTolerance));
                        boundingFaces.LeftFaces.ForEach(x => x.Edge = mdp0);
                        boundingFaces.LeftFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), leftPlaneMain).IsAlmostEqualTo(x.GetNormal()));
                    }
                    if (findBack != null)
                    {
                        XYZ p1 = findBack.GetOrigin();
                        rightPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Right, p1), false);
                        boundingFaces.RightFaces = rightDirectionFaces.FindAll(x => ProjectionUtils.PointProjectionOnPlane(rightPlane.Plane, x.GetOrigin()).DistanceTo(x.GetOrigin()) < 0.01);
                    }
                    else if (mdp1 != null)
                    {
                        rightPlane = new ElementSidePlane(PlaneUtils.NewPlane(Pv.Right, mdp1.Point), true);
                        boundingFaces.RightFaces = AllFaces.FindAll(x => PointUtils.IsPointOnFace(x.Face, ConvertEdgeP(mdp1.Point), PointUtils.DefaultTolerance));
                        boundingFaces.RightFaces.ForEach(x => x.Edge = mdp1);
                        boundingFaces.RightFaces.RemoveAll(x => VectorUtils.GetVectorOnPlane(x.GetNormal(), leftPlaneMain).IsAlmostEqualTo(x.GetNormal()));
                    }
                }
                catch
                {
                }

                // An exception inside one pass is swallowed, so any plane not assigned by then
                // stays null while the other passes still contribute.
                result = new ElementPlanes(leftPlane, rightPlane, topPlane, bottomPlane, frontPlane, backPlane);

                if (IS_CUTTING_SOLIDS)
                {
                    // Adjusts the planes using the pieces removed during cutting. This only has an
                    // effect if CutSolids created FrontCuttingPlanes.
                    result = ApplyFrontViewPlanes(result);
                }

            }
            catch
            {
            }
            // Null when an exception occurs before the ElementPlanes is built, for example when
            // AllFaces was never filled.
            return result;
        }

        /// <summary>
        /// FrontCuttingPlanes updates the given object in place. The same instance is returned
        /// whether or not that update succeeded.
        /// </summary>
        private ElementPlanes ApplyFrontViewPlanes(ElementPlanes result)
        {
            try
            {
                if (FrontCuttingPlanes != null)
                {
                    FrontCuttingPlanes.ApplyFrontViewPlanes(result);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Keeps faces facing either way along the axis. For example, Top selects both upward and
        /// downward faces. It then orders them along searchDirection and drops faces filtered out
        /// by Elem's material.
        /// </summary>
        public List<FaceAndReference> GetFacesByDirection(XYZ searchDirection)
        {
            XYZ searchDirectionNegate = searchDirection.Negate();
            List<FaceAndReference> canditates = AllFaces.Where(face => face.GetNormal().IsVectorsEqual(searchDirection) || face.GetNormal().IsVectorsEqual(searchDirectionNegate)).ToList();
            canditates = FacesUtilities.OrderFacesByDirection(Doc, canditates, searchDirection);
            canditates = FacesUtilities.FilterOutByMaterial(Elem, canditates);
            return canditates;
        }

        public List<FaceAndReference> GetFacesByDirectionSingleSide(XYZ searchDirection)
        {
            List<FaceAndReference> canditates = AllFaces.Where(face => false).ToList();
            canditates = FacesUtilities.OrderFacesByDirection(Doc, canditates, searchDirection);
            canditates = FacesUtilities.FilterOutByMaterial(Elem, canditates);
            return canditates;
        }

        /// <summary>
        /// Maps a point from transformed space back into face-local coordinates. ConvertEdgePPP
        /// applies the forward transform.
        /// </summary>
        public XYZ ConvertEdgeP(XYZ p)
        {
            return Transformation.Inverse.OfPoint(p);
        }
        public XYZ ConvertEdgePPP(XYZ p)
        {
            return Transformation.OfPoint(p);
        }


        /// <summary>
        /// Order matters here: options are set, the active view is refreshed, faces are collected,
        /// solids are cut, and only then is a null transform reset. With a null view nothing is
        /// collected and AllFaces stays null.
        /// </summary>
        public void GetViewFaces(View v,bool ShowErrorIfNoSolid = false)
        {
            try
            {
                // Without this flag GeometryOptions stays null. Cut later passes that null value
                // on when it reads the element's solids.
                if (CopiedGeometryHelper.SM_USE_VIEW_Geometry)
                {
                    GeometryOptions = new Options()
                    {
                        ComputeReferences = true,
                        View = v
                    };
                }

                UIDocument uiDoc = new UIDocument(Doc);
                uiDoc.RefreshActiveView();

                // The global single-largest-solid setting applies unless the current configuration
                // is the T4R solid one, which always uses all solids.
                bool singleSolid = GLOBAL_DIMENSION_SETTINGS.USE_SINGLE_SOLID_WITH_MAX_VOLUME;
                if (GLOBAL_DIMENSION_SETTINGS.CurrentConfigIsT4R_Solid)
                {
                    singleSolid = false;
                }

                if (v != null)
                {
                    h = new CopiedGeometryHelper(Elem, v, false, singleSolid);

                    Transformation = h.T;
                    AllFaces = new List<FaceAndReference>();
                    // Per-face transforms from the helper take priority. Otherwise every face
                    // shares the helper's single transform.
                    if (h.FacesAndTransforms.Any())
                    {
                        h.FacesAndTransforms.ForEach(x => AllFaces.Add(new FaceAndReference(x.Face, x.T)));
                    }
                    else
                    {
                        h.Faces.ForEach(x => AllFaces.Add(new FaceAndReference(x, Transformation)));
                    }

                    // Must run after AllFaces is filled, because cutting both reads AllFaces and
                    // removes matched faces from it.
                    CutSolids(v);

                    if (Transformation == null)
                    {
                        Transformation = Transform.Identity;
                    }


                    // The warning appears only when the caller asks for it and no faces were
                    // collected. It names the element and its id.
                    if (AllFaces.Count == 0 & ShowErrorIfNoSolid)
                    {
                        MessageBoxUtilities.ShowMessage1(string.Format("Selected element - {0}; Id - {1} has no planar faces in geometry.\nDimension creation failed.", Elem.Name, Elem.Id), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    }
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Runs only when the global flag is set and the element's category allows it. It picks the
        /// largest-area face on each side of the front-view axis and records them in
        /// FrontCuttingPlanes. It then cuts once near each face, marking the front face's cut as
        /// Back and the back face's cut as Front.
        /// </summary>
        void CutSolids(View v)
        {
            if(IS_CUTTING_SOLIDS)
            {
                try
                {
                    if (!AllowToCutSolids())
                    {
                        return;
                    }

                    pvFront = PositionVectors.GetForntViewPositionVectors(Pv, RevitAssemblyViewType.ElevationFront);
                    // Floor-like elements are cut from the top instead, so the front vectors are
                    // turned to point up before faces are searched.
                    IsFloorLike = IsElementFloorLike(Elem);

                    if (IsFloorLike)
                    {
                        pvFront = PositionVectors.RotateFrontToTop(pvFront);
                    }

                    List<FaceAndReference> canditatesBack = GetFacesByDirectionSingleSide(pvFront.Back);
                    List<FaceAndReference> canditatesFront = GetFacesByDirectionSingleSide(pvFront.Front);

                    if (canditatesBack.Count > 0 && canditatesFront.Count > 0)
                    {

                        FaceAndReference mainFrontFace = canditatesFront.OrderBy(x => x.Face.Area).Last();
                        FaceAndReference mainBackFace = canditatesBack.OrderBy(x => x.Face.Area).Last();

                        // If the vector from the front face's origin to the back face's origin
                        // points along pvFront.Front, the pair is ordered the wrong way. Nothing
                        // is cut and FrontCuttingPlanes stays null.
                        if(VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(mainFrontFace.GetOrigin(), mainBackFace.GetOrigin()), pvFront.Front, 0))
                        {
                            return;
                        }
                        FrontCuttingPlanes = new CuttingPlanes(mainFrontFace, mainBackFace);



                        Cut(v, pvFront, mainFrontFace, TextNote.PositionType.Back);
                        Cut(v, pvFront, mainBackFace, TextNote.PositionType.Front);

                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Compares bounding-box height d1 with plan sizes d2 (Y extent) and d3 (X extent). The
        /// test d2*d3 &gt; max(d2,d3)*d1 holds when the smaller plan side exceeds the height.
        /// Example: 10 x 4 plan, 0.5 high gives 40 &gt; 5, so true. A 10 x 0.5 plan, 3 high gives 5
        /// &gt; 30, so false. A missing bounding box ends in the catch and returns false.
        /// </summary>
        private bool IsElementFloorLike(Element Elem)
        {
            try
            {
                Plane planeX = PlaneUtils.NewPlane(XYZ.BasisX, XYZ.Zero);
                Plane planeY = PlaneUtils.NewPlane(XYZ.BasisY, XYZ.Zero);

                BoundingBoxXYZ bb = BoundingBoxUtils.GetBoundingBox(Elem);

                double d1 = Math.Abs(bb.Min.Z - bb.Max.Z);
                XYZ px0 = ProjectionUtils.PointProjectionOnPlane(planeX, bb.Min);
                XYZ px1 = ProjectionUtils.PointProjectionOnPlane(planeX, bb.Max);
                XYZ py0 = ProjectionUtils.PointProjectionOnPlane(planeY, bb.Min);
                XYZ py1 = ProjectionUtils.PointProjectionOnPlane(planeY, bb.Max);

                double d2 = Math.Abs(px0.Y - px1.Y);
                double d3 = Math.Abs(py0.X - py1.X);

                double dm1 = Math.Max(d2, d3) * d1;

                if (d2 * d3 > dm1)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Builds a 1000-unit square profile whose corner sits 100 units left and 100 below the
        /// face centre and which extends up and right. It extrudes the square 100 units along the
        /// face normal and subtracts it from the element's largest solid. The remaining volumes go
        /// to FrontCuttingPlanes, and faces of the remaining solid are removed from AllFaces.
        /// </summary>
        private void Cut(View v, PositionVectors pvFront, FaceAndReference mainFrontFace, TextNote.PositionType position)
        {
            try
            {
                XYZ minP = null;
                XYZ maxP = null;
                FacesUtilities.GetFaceMinMax(mainFrontFace, out minP, out maxP);
                BoundingBoxUtils.FixBBoxMinMax(ref minP, ref maxP);
                VectorUtils.GetVector(minP, maxP);

                // The face centre is moved into the face's model position with its own transform
                // before the offsets are applied.
                XYZ c = mainFrontFace.T.OfPoint(FaceUtils.GetFaceCenter(mainFrontFace.Face));
                c = c + pvFront.Left * 100 + pvFront.Bottom * 100;

                XYZ _c1 = c + pvFront.Top * 1000;
                XYZ _c2 = _c1 + pvFront.Right * 1000;
                XYZ _c3 = _c2 + pvFront.Bottom * 1000;

                List <SolidAndTransform> solids = new List<SolidAndTransform>();
                SolidExtensionUtils.GetSolidsAndTransforms(Elem, ref solids, true, GeometryOptions);
                // Only the largest-volume solid is cut. An element with no solids makes First
                // throw, and the catch ends the cut.
                SolidAndTransform solidMax = solids.OrderByDescending(x => x.Solid.Volume).First();


                IList<Curve> profile = new List<Curve>();

                // Corners are mapped through the inverse of the solid's transform so the profile
                // is in the same frame as solidMax.Solid.
                c = solidMax.T.Inverse.OfPoint(c);
                _c1 = solidMax.T.Inverse.OfPoint(_c1);
                _c2 = solidMax.T.Inverse.OfPoint(_c2);
                _c3 = solidMax.T.Inverse.OfPoint(_c3);

                profile.Add(LineUtils.NewLineBound(c, _c1));
                profile.Add(LineUtils.NewLineBound(_c1, _c2));
                profile.Add(LineUtils.NewLineBound(_c2, _c3));
                profile.Add(LineUtils.NewLineBound(_c3, c));


                CurveLoop curveLoop = CurveLoop.Create(profile);
                XYZ normal = null;
                try
                {
                    // A non-planar face makes the cast null and the property access throws,
                    // leaving normal null for the fallback below.
                    normal = (mainFrontFace.Face as PlanarFace).FaceNormal;
                }
                catch { }

                // Fallback: a cut marked Back extrudes along pvFront.Front and one marked Front
                // extrudes along pvFront.Back.
                if(normal == null)
                {
                    normal = pvFront.Front;
                    if(position == TextNote.PositionType.Front)
                    {
                        normal = pvFront.Back;
                    }
                }

                Solid face1 = GeometryCreationUtilities.
                    CreateExtrusionGeometry(
                    new List<CurveLoop>() { curveLoop },
                    normal, 100);


                // Difference keeps the parts of the solid outside the extruded box.
                var sol = BooleanOperationsUtils.ExecuteBooleanOperation(solidMax.Solid, face1, BooleanOperationsType.Difference);


                // SplitVolumes separates the remainder into disconnected pieces, which are
                // recorded together with the side they were cut from.
                FrontCuttingPlanes.AddCutedOutSolids(Autodesk.Revit.DB.SolidUtils.SplitVolumes(sol), AllFaces, position, IsFloorLike, pvFront);

                
                List<Face> solidFaces = SolidUtilities.GetSolidFaces(sol);

                // Walks backwards so RemoveAt does not shift entries that are still to be checked.
                for (int i = AllFaces.Count - 1; i >= 0; i--)
                {
                    FaceAndReference f = AllFaces[i];
                    if (solidFaces.Any(x => IsCutedFacesEqual(x, f.Face)))
                    {
                        AllFaces.RemoveAt(i);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Allows cutting only for the two category ids checked below. The first of them is
        /// excluded when the element has a curve location. A null element or category ends in
        /// false.
        /// </summary>
        private bool AllowToCutSolids()
        {
            try
            {
                if (Elem != null)
                {
                    if (Elem.Category.Id.IntOrLong() == -2001320 || Elem.Category.Id.IntOrLong() == -2000151)
                    {
                        if (Elem.Category.Id.IntOrLong() == -2001320 && Elem.Location is LocationCurve)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Any exception during the comparison, such as geometry that cannot be read, counts as not
        /// equal.
        /// </summary>
        public static bool IsCutedFacesEqual(Face x, Face face)
        {
            try
            {
                return IsFacesEqual(x, face);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Faces are equal when they have the same number of edge loops and every edge in the first
        /// loop of face matches some edge in the first loop of f. Other loops, and any extra edges
        /// in f's first loop, are not compared.
        /// </summary>
        public static bool IsFacesEqual(Face face, Face f)
        {
            if (face.EdgeLoops != null && f.EdgeLoops != null)
            {
                if (face.EdgeLoops.Size == f.EdgeLoops.Size)
                {
                    if (!face.EdgeLoops.IsEmpty)
                    {
                        EdgeArray edges1 = face.EdgeLoops[0];
                        List<Curve> edges2 = f.EdgeLoops[0].GetEdgesAsCurves();
                        for (int i = 0; i < edges1.Size; i++)
                        {
                            var x = edges1[i].AsCurve();
                            if (edges2.Any(x2 => IsCurvesEqual(x, x2)))
                            {
                                continue;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Curves match when their endpoints coincide in the same or the reversed order. The path
        /// between the endpoints is not compared.
        /// </summary>
        private static bool IsCurvesEqual(Curve curve, Curve otherCurve)
        {
            if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(otherCurve, 0)) && CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(otherCurve, 1)))
            {
                return true;
            }
            else if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(otherCurve, 1)) && CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(otherCurve, 0)))
            {
                return true;
            }

            return false;
        }
    }

}
