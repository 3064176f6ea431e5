/*
 * Builds dimension measurements for a section view of an assembly's main element.
 * CreateDimensionsAndTags is the entry point. It loads the rule into shared static settings,
 * parses the element's cuts, openings and holes with ElementCutsParser, and drops those below the
 * rule's size thresholds. It then collects width measurements along the view's right direction and
 * height measurements along its up direction. Each pass picks the two outermost faces or edge
 * points along a direction through GetPriorityByDirection and GetMostDistantPointsByDirection,
 * then hands them to per-item dimension managers in the order given by GetPriority. Nearly every
 * step swallows its exceptions, so a failure yields fewer or no measurements instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.ProgressBar;
using GarveDex.Utilities;

using GarveDex.ElementUtils;
using GarveDex.Geometry.Comparers;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;

using Autodesk.Revit.DB;
using Ac.Mui;

using Transaction = Autodesk.Revit.DB.Transaction;
using Element = Autodesk.Revit.DB.Element;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{



    /// <summary>
    /// Keeps the parser and parsed cuts of the current run in fields that the width and height
    /// passes read, so one instance should serve one CreateDimensionsAndTags call at a time.
    /// </summary>
    public class AssemblyDimensionManager
    {

        /// <summary>
        /// Rule driving the run; SetSettings stores the same object here and in _settings.
        /// </summary>
        GlobalGeometryRule _config;

        GlobalGeometryRule _settings;

        /// <summary>
        /// Cuts, openings and holes parsed from the view and already filtered by size; passed to
        /// every dimension manager.
        /// </summary>
        private ElementCuts _ec;
        /// <summary>
        /// Parser whose h member supplies faces, transform and refresh, and whose
        /// FrontCuttingPlanes bound the extreme-point search.
        /// </summary>
        private ElementCutsParser _cp;
        private bool _showProgressMessages;
        /// <summary>
        /// Copied into _tr by the constructor, so it must be assigned before an instance is
        /// created; assigning it later does not change existing instances.
        /// </summary>
        public static Transaction SmartAssembliesTransaction;

        /// <summary>
        /// Committed and restarted around each view switch in SetActiveView, so it has to be a
        /// running transaction when those switches happen.
        /// </summary>
        public Transaction _tr;

        /// <summary>
        /// View that was active when the run started; SetActiveView switches back to it.
        /// </summary>
        View _active;
        public AssemblyDimensionManager() 
        {

            // If the static is still null here, the Commit in SetActiveView throws and is
            // swallowed, so no view switch takes place.
            this._tr = SmartAssembliesTransaction;
        }
        /// <summary>
        /// Runs one full pass for a section view and returns all measurements; any exception leaves
        /// the list built so far, which is empty if the failure comes before the dimension step.
        /// </summary>
        public List<Measurement> CreateDimensionsAndTags(GlobalGeometryRule dConfig, Element mainAssemblyElement, ViewSection view,
         bool showProgressMessages)
        {

            List<Measurement> result = new List<Measurement>();


            // Must come first, because every later step reads _config.
            SetSettings(dConfig);

            // Identity transform handed to the parser, so parsed geometry stays in model
            // coordinates.
            Transform constTransform = Transform.Identity;
            bool measureCuts = true;

            _showProgressMessages = showProgressMessages;

            // Makes this rule's configuration current in the shared global settings; nothing here
            // restores the previous one.
            GLOBAL_DIMENSION_SETTINGS.SetCurrentConfigurationT4R(dConfig.ConfigurationName);

            try
            {
                        // Static switch read by the face utilities; it is set from the rule for
                        // this run and left as is afterwards.
                        FacesUtilities.FILTER_BY_MATERIAL = _config.FilterMainElementFacesByMaterial;
                        Element transaformedBaseElement = mainAssemblyElement;

                        _cp = new ElementCutsParser(transaformedBaseElement, null,
                            _config, constTransform, true, false);

                        // Captured before SetActiveView runs, because that method switches back to
                        // this view.
                        _active = mainAssemblyElement.Document.ActiveView;

                        // Up, right and top vectors of the view, shared with the parser and used
                        // as directions by the size filters.
                        PositionVectors pv = new(view, RevitAssemblyViewType.ElevationFront, measureCuts);

                        _cp.Pv = pv;

                        this.ProgressMessage(string.Format(Localization.GetString("messageCreatingViewDimensions"), view.Name));

                        // The flag is set first, because SetActiveView only switches views while
                        // it is true, and parsing then runs in the same view-geometry mode.
                        SetSectionFilter(view);
                        SetActiveView(view);
                        _ec = _cp.Parse(view, _config);

                        // Drops openings and holes whose extent along the view's top and right
                        // vectors does not exceed the rule's opening threshold; the next two calls
                        // do the same for standard and non-standard cuts with their own
                        // thresholds.
                        _ec.FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(view.Document,
                            pv.Top, pv.Right, this._config.OpeningCuts.DimensionIfGreaterThan);

                        _ec.FilterOutStandartCutsByItsPointsAndDirectionsSmallerThan(view.Document,
                            pv.Top, pv.Right, this._config.StandardCuts.DimensionIfGreaterThan, CutSubType.Standart, typeof(StandartCut));

                        _ec.FilterOutStandartCutsByItsPointsAndDirectionsSmallerThan(view.Document,
                                                   pv.Top, pv.Right, this._config.NonStandardCuts.DimensionIfGreaterThan, CutSubType.NonStantart, typeof(Cut));


                        // Width and height measurements are built from the filtered cuts; the
                        // top-view and section-B flags are passed as false.
                        result = this.CreateDetailSectionDimension(view,
                                transaformedBaseElement,
                                pv,
                                false,
                                false);
                         // Switches back to the original view while the flag is still set; it is
                         // skipped if an exception was thrown above.
                         SetActiveView(_active);
            
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs on success and on failure, so the static view-geometry flag never stays set
                // after the call.
                ResetSectionFilter();
            }

            return result;
        }

        /// <summary>
        /// Shows a message only when messages were requested and a progress window is open; display
        /// errors are ignored.
        /// </summary>
        private void ProgressMessage(string message)
        {
            try
            {
                if (this._showProgressMessages)
                {

                    if (Progress.IsShown) { Progress.SetComment(message); }
                }
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Only acts while view geometry is in use. It commits the shared transaction, makes v the
        /// active UI view and then makes the saved view active again, so the switch happens outside
        /// the transaction.
        /// </summary>
        private  void SetActiveView(View v)
        {


            try
            {
                if (CopiedGeometryHelper.SM_USE_VIEW_Geometry)
                {
                     _tr.Commit();


                    try
                    {
                        UIDocument main = new UIDocument(v.Document);
                        main.ActiveView = v;
                        main.ActiveView = _active;
                    }
                    finally
                    {
                         // In finally, so the transaction is restarted even if the view switch
                         // fails and the caller keeps working inside a running transaction.
                         _tr.Start();
                    }
                    
                }

                
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        ///  Set all necessary numbers  what user set in rule dependent upon UI.
        /// </summary>
        /// <param name="settings">rule asociate notation</param>
        private void SetSettings(GlobalGeometryRule settings)
        {
            // Both fields end up referring to the same rule object.
            _settings = settings;

            _config = settings;


        }



        /// <summary>
        /// Mirrors SetSectionFilter: the flag is cleared only under the same global setting that
        /// allowed it to be set.
        /// </summary>
        private void ResetSectionFilter()
        {
            try
            {
                if (GLOBAL_DIMENSION_SETTINGS.USE_VIEW_GEOMETRY_ONLY_FOR_SECTION_VIEWS)
                {             
                    CopiedGeometryHelper.SM_USE_VIEW_Geometry = false;
                }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        ///  Set to true filter of geometry by current view. <br/>
        /// See title.
        /// </summary>
        /// <param name="v"></param>
        private void SetSectionFilter(ViewSection v)
        {

            if (GLOBAL_DIMENSION_SETTINGS.USE_VIEW_GEOMETRY_ONLY_FOR_SECTION_VIEWS)
            {
                CopiedGeometryHelper.SM_USE_VIEW_Geometry = true;
            }

        }


        /// <summary>
        /// Create all dimensions for <see cref="ViewType.DetailSection"/> type of view <br/>
        /// what user set in <see cref="_settings"/>
        /// </summary>
        /// <param name="view">Selected section. This view is  <see cref="ViewType.DetailSection"/></param>
        /// <param name="mainElement">Top level element.(Usually <see cref="FamilyInstance"/> but may be any element.) </param>
        /// <param name="pv"></param>
        private List<Measurement> CreateDetailSectionDimension(ViewSection view, Element mainElement,
            PositionVectors pv, bool topview = false, bool isSectionB = false)
        {
            // Collects width measurements first and height measurements second; a failure in the
            // height pass keeps the width results already added.
            List<Measurement> result = new();

            List<Dimension> tags = new();

            try
            {


                List<FaceAndReference> faces;


                // The face list and the two lines returned through out parameters are not passed
                // on from here.
                List<Measurement> detailSectiondimDim0 = this.CreateDetailSectionDimensionsWidth(view, mainElement,
                     this._config.DistanceFromElementFactor, pv, out faces, out Line middlePlaneWidth, out Line bottomPlaneWidth, topView: topview);

                result.AddRange(detailSectiondimDim0);


                try
                {
                    // Height pass, in its own try so it cannot discard the width results.
                    result.AddRange(this.CreateSIDEDimensions(view, mainElement, 0));
                }
                catch (Exception ex)
                {

                }

            }
            catch (Exception)
            {
            }



            return result;
        }












        /// <summary>
        /// Height pass: measures along the view's up direction, taking the outermost items along
        /// that direction as main references, then adds cut and opening height measurements in
        /// GetPriority order.
        /// </summary>
        private List<Measurement> CreateSIDEDimensions(ViewSection view, Element mainElement, int measureFromSide)
        {
            List<Measurement> result = new();


            try
            {
                // Despite the variable name, this is the view's up direction; it is the direction
                // every height below is measured along.
                XYZ rightDir = view.UpDirection;
                try
                {
                    // Planar faces of the element that face the up direction.
                    var edges = FacesUtilities.GetPlanarFacesByDirection(view, mainElement, rightDir, this._cp.h);
                    // An empty face list is passed, so Find never matches and both entries become
                    // end-point references of the extreme points along the view's right direction.
                    var priority = GetPriorityByDirection(view.Document, _cp.h.T, _cp.h.Faces, new List<PlanarFace>(),
                    view.RightDirection, _cp.FrontCuttingPlanes);
                    // Outermost faces or points along the up direction, matched against the
                    // up-facing faces found above.
                    var priority2 = GetPriorityByDirection(view.Document, _cp.h.T, _cp.h.Faces, edges,
                    rightDir, _cp.FrontCuttingPlanes);

                    // Both lines stay null and are handed to the cut manager as they are.
                    Line holeline = null;
                    Line bottomplane = null;


                    foreach (var ditype in GetPriority())
                    {
                        switch (ditype)
                        {
                            // Openings and closed-loop holes share one manager; the up-direction
                            // extremes are the main references and the right-direction extremes go
                            // in as the extra list.
                            case DimensionableItemType.Openings:
                            case DimensionableItemType.ClosedLoopHoles:
                                try
                                {

                                    var dmns = new OpeningAndHolesDimensionManagerV2(this._cp.h, this._ec, priority2,
                                       view, true,
                                        this._config, priority);
                                    var d = dmns.CreateHeight(rightDir);
                                    result.AddRange(d);
                                }
                                catch (Exception ex)
                                {

                                }
                                break;
                            // All three cut types use the same manager call, with ditype choosing
                            // which cuts are measured.
                            case DimensionableItemType.CutOpeningByDepth:
                            case DimensionableItemType.CutOpeningNonStandart:
                            case DimensionableItemType.CutHole:
                                try
                                {
                                    var t = new CutsDimensionManager(this._cp.h,
                                        view, this._ec, priority2, this._config);
                                    var t2 = t.CreateHeightNoRule(mainElement, rightDir, holeline, bottomplane, ditype);

                                    result.AddRange(t2);



                                }
                                catch (Exception ex)
                                {
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                }








            }
            catch (Exception ex)
            {
            }

            return result;
        }




        /// <summary>
        /// Refreshes the parser's geometry helper and ignores any error from doing so.
        /// </summary>
        private void Refresh()
        {
            try
            {
                this._cp.h.Refresh();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps a point back through the inverse of t, for example to bring points that
        /// GetEdgesAndPoints moved by t back into face coordinates; a null t returns the point
        /// unchanged.
        /// </summary>
        public static XYZ ConvertEdgeP(XYZ p, Transform t)
        {
            if (t != null)
            {
                return t.Inverse.OfPoint(p);
            }

            return p;
        }



        /// <summary>
        /// Width pass: measures along the view's right direction and builds a reference line offset
        /// from the assembly's location line. The out parameters are set to empty or null first, so
        /// callers get defined values even when everything below fails.
        /// </summary>
        private List<Measurement> CreateDetailSectionDimensionsWidth(ViewSection view, Element mainElement,
            double distanceFromElementFactor,
            PositionVectors pv, out List<FaceAndReference> priority,
            out Line line, out Line bottomLine, bool topView = false)
        {
            List<Measurement> result = new();

            priority = new List<FaceAndReference>();
            line = null;
            bottomLine = null;
            try
            {
                XYZ rightDir = view.RightDirection;
                List<PlanarFace> faces = new List<PlanarFace>();
                try
                {

                    // The start point of the assembly location line anchors the dimension line.
                    var pts = AssmeblyHostUtilities.GetAssemblyLocationLine(mainElement, view);



                    XYZ pt = CurveUtils.GetEndPoint(pts, 0);
                    XYZ upp = view.UpDirection;
                    // Unbound line along the view's right direction, moved up by the factor, which
                    // is used directly as a length; for example, start (0,0,0), up (0,0,1) and
                    // factor 2 give a line through (0,0,2).
                    line = LineUtils.NewLineUnbound(pt + upp * distanceFromElementFactor, view.RightDirection);


                    faces = FacesUtilities.GetPlanarFacesByDirection(view, mainElement, rightDir, this._cp.h);
                    // Left and right outermost faces or edge points along the right direction;
                    // these are the main references for widths.
                    priority = GetPriorityByDirection(view.Document, _cp.h.T, _cp.h.Faces, faces,
                        view.RightDirection, _cp.FrontCuttingPlanes);
                    // Top and bottom outermost faces or points along the up direction, passed to
                    // the opening manager as its extra reference list.
                    var holes = GetPriorityByDirection(view.Document, _cp.h.T, _cp.h.Faces, FacesUtilities.GetPlanarFacesByDirection(view, mainElement,
                        view.UpDirection,
                    this._cp.h), view.UpDirection, _cp.FrontCuttingPlanes);

                    // Refreshes the helper geometry after the face queries and before the managers
                    // read it.
                    this._cp.h.Refresh();
                    // An empty list means the extreme search failed (see GetPriorityByDirection),
                    // so no widths are produced.
                    if (priority.Any())
                    {
                        foreach (var ditype in this.GetPriority())
                        {
                            switch (ditype)
                            {
                                case DimensionableItemType.Openings:
                                case DimensionableItemType.ClosedLoopHoles:
                                    try
                                    {


                                        var dmns = new OpeningAndHolesDimensionManagerV2(this._cp.h, this._ec, priority,
                                            view, this._config, holes);

                                        var ds = dmns.CreateWidth(rightDir);
                                        result.AddRange(ds);

                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                    break;
                                default:

                                    switch (ditype)
                                    {
                                        case DimensionableItemType.CutOpeningByDepth:
                                        case DimensionableItemType.CutOpeningNonStandart:
                                        case DimensionableItemType.CutHole:
                                            try
                                            {
                                                var t = new CutsDimensionManager(this._cp.h,
                                                    view,
                                                    this._ec, priority, this._config);

                                                // bottomLine is still null at this point; a null
                                                // result from the manager is replaced by an empty
                                                // list so AddRange does not throw.
                                                result.AddRange(t.CreateWidth2(mainElement, rightDir, line, bottomLine, ditype) ?? new List<Measurement>());
                                            }
                                            catch (Exception ex)
                                            {
                                            }

                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                            }
                        }
                    }



                }
                catch (Exception ex)
                {
                }





            }
            catch (Exception ex)
            {
            }

            return result;
        }



        /// <summary>
        /// Fixed processing order: the three cut types first, then openings. ClosedLoopHoles is not
        /// in the list, and a new list is returned on every call.
        /// </summary>
        private List<DimensionableItemType> GetPriority()
        {
            return new()
            {
                  DimensionableItemType.CutOpeningByDepth,
                  DimensionableItemType.CutOpeningNonStandart,
                  DimensionableItemType.CutHole,
                  DimensionableItemType.Openings,
            };



        }


        /// <summary>
        /// Returns the two outermost references along searchDirection, in comparer sort order. Each
        /// is the face from allFacesByDirection that contains the extreme point, or, failing that,
        /// the point's end-point reference. Any exception yields an empty list: when no edges are
        /// found the points stay null, and the lookup below throws before anything is added.
        /// </summary>
        public static List<FaceAndReference> GetPriorityByDirection(Document doc, Transform t,
            List<Face> allFaces, List<PlanarFace> allFacesByDirection, XYZ searchDirection,
            CuttingPlanes frontCuttingPlanes)
        {
            List<FaceAndReference> result = new List<FaceAndReference>();
            PointAndItem mdp0;
            PointAndItem mdp1;

            try
            {

                GetMostDistantPointsByDirection(doc, allFaces, searchDirection, t,  out mdp0, out mdp1,frontCuttingPlanes,true);


                // Points were moved by t when collected, so they are mapped back through t's
                // inverse before testing against the untransformed faces.
                PlanarFace face0 = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x, ConvertEdgeP(mdp0.Point, t), PointUtils.DefaultTolerance));
                PlanarFace face1 = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x,ConvertEdgeP(mdp1.Point, t), PointUtils.DefaultTolerance));


                if (face0 != null)
                {
                    result.Add(new FaceAndReference(face0,
                                t));
                }
                else
                {
                    // No matching face: the edge end point itself is used as the reference.
                    result.Add(new FaceAndReference(mdp0.GetEndPointReference(), mdp0, null));
                }


                if (face1 != null)
                {
                    result.Add(new FaceAndReference(face1,
                                t));
                }
                else
                {
                    result.Add(new FaceAndReference(mdp1.GetEndPointReference(), mdp1, null));
                }
            }
            catch (Exception ex)
            {

            }

            return result;
        }




        #region GETDIRECTIONALPOINT

        /// <summary>
        /// Finds the first and last edge points of all faces after sorting along vec. Points may be
        /// narrowed to those on the correct side of the front and back cutting planes. When several
        /// edges share an extreme point, one edge is preferred as described below. If no points
        /// remain, both outputs stay null.
        /// </summary>
        public static void GetMostDistantPointsByDirection(Document doc, List<Face> allFaces, XYZ vec, Transform t,
            out PointAndItem mdp0, out PointAndItem mdp1,CuttingPlanes frontCuttingPlanes = null,bool prioritizeEdgesPerpendicularToDirection = false)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {

                var allEdges = FaceUtils.GetEdges(allFaces);



                var allEdgesAndPoints = GetEdgesAndPoints(allEdges, t);

                // The cutting-plane filter runs only when planes are given, the global
                // cutting-solids switch is on, and both cutting faces exist.
                if (frontCuttingPlanes!=null && ElementBoundingPlanes.IS_CUTTING_SOLIDS)
                {
                    if (frontCuttingPlanes.BackCuttingFace != null && frontCuttingPlanes.FrontCuttingFace != null)
                    {
                        try
                        {
                            // Iterates backwards so RemoveAt does not shift entries that have not
                            // been checked yet.
                            for (int i = allEdgesAndPoints.Count - 1; i >= 0; i--)
                            {
                                var edgeAndPoint = allEdgesAndPoints[i];

                                // Keeps a point only if the vector from it to its projection on
                                // the front cutting plane is zero (the point lies on the plane) or
                                // matches that plane's normal; the back plane is checked the same
                                // way below.
                                var dir = VectorUtils.GetVector(edgeAndPoint.Point, ProjectionUtils.PointProjectionOnPlane(frontCuttingPlanes.FrontCuttingPlane, edgeAndPoint.Point));


                                if (!dir.IsAlmostEqualTo(frontCuttingPlanes.FrontCuttingPlane.Normal) && !dir.IsZeroLength())
                                {

                                    allEdgesAndPoints.RemoveAt(i);
                                    continue;
                                }



                                var dir1 = VectorUtils.GetVector(edgeAndPoint.Point, ProjectionUtils.PointProjectionOnPlane(frontCuttingPlanes.BackCuttingPlane, edgeAndPoint.Point));
                                if (!dir1.IsAlmostEqualTo(frontCuttingPlanes.BackCuttingPlane.Normal) && !dir1.IsZeroLength())
                                {

                                    allEdgesAndPoints.RemoveAt(i);
                                    continue;
                                }

                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                }



                if (!CollectionUtils.IsNullOrEmptyIList(allEdgesAndPoints))
                {
                    PointAndEdgeDirectionComaparer directionComparer = new PointAndEdgeDirectionComaparer(vec);

                    // After sorting with the direction comparer, the first and last entries are
                    // the two ends along vec.
                    allEdgesAndPoints.Sort(directionComparer);

                    mdp0 = allEdgesAndPoints.First();
                    mdp1 = allEdgesAndPoints.Last();

                    try
                    {

                        var mdp00 = allEdgesAndPoints.First();
                        // Collects every entry at the same location as the first one, which
                        // happens when several edges meet at that corner.
                        var points0 = allEdgesAndPoints.FindAll(y => mdp00.Point.IsAlmostEqualTo(y.Point));

                        if (points0.Count > 1)
                        {
                            // Plane through the origin with normal vec; a line whose direction is
                            // unchanged when projected onto it is perpendicular to vec.
                            var plane = PlaneUtils.NewPlane(vec, XYZ.Zero);

                            try
                            {


                                if (prioritizeEdgesPerpendicularToDirection)
                                {
                                    // With the flag set, the first straight edge perpendicular to
                                    // vec is taken and marked to use its edge reference. For
                                    // example, with vec (1,0,0) at a box corner, an edge along Y
                                    // or Z qualifies and the edge along X does not.
                                    mdp00 = points0.Where(x => x.C is Line).FirstOrDefault(x =>
                                    VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), plane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                                    mdp00?.SetUseEdgeReferenceNotEndPoint();

                                }

                                // Reached only when the perpendicular search ran and found
                                // nothing; it then takes the first straight edge not perpendicular
                                // to vec. With the flag off, mdp00 still holds the first sorted
                                // entry, so this search does not run.
                                if (mdp00 == null)
                                {
                                    mdp00 = points0.Where(x => x.C is Line).FirstOrDefault(x =>
                                  !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), plane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                                }

                            }
                            catch (Exception ex)
                            {


                            }

                            // If neither search found an edge, the plain first sorted entry is
                            // kept.
                            if (mdp00 != null)
                            {
                                mdp0 = mdp00;
                            }


                        }


                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {

                        // Same tie handling for the last entry.
                        var mdp10 = allEdgesAndPoints.Last();
                        var points1 = allEdgesAndPoints.FindAll(y => mdp10.Point.IsAlmostEqualTo(y.Point));

                        if (points1.Count > 1)
                        {
                            var plane = PlaneUtils.NewPlane(vec, XYZ.Zero);

                            try
                            {


                                if (prioritizeEdgesPerpendicularToDirection)
                                {
                                    mdp10 = points1.Where(x => x.C is Line).FirstOrDefault(x =>
                                    VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), plane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));

                                    mdp10?.SetUseEdgeReferenceNotEndPoint();

                                }

                                if (mdp10 == null)
                                {
                                    mdp10 = points1.Where(x => x.C is Line).FirstOrDefault(x =>
                                   !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), plane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                                }

                            }
                            catch (Exception ex)
                            {


                            }

                            if (mdp10 != null)
                            {
                                mdp1 = mdp10;
                            }



                        }



                    }
                    catch (Exception ex)
                    {

                    }

                    // Both results record the search direction; if either were null, this throws
                    // and is swallowed.
                    mdp0.PlaneNormal = vec;
                    mdp1.PlaneNormal = vec;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Collects the end points of the given edges (and the middle point of arcs), transformed by <paramref name="t"/>.
        /// </summary>
        /// <param name="edges">Input edges</param>
        /// <param name="t">Transform applied to the points; identity when null.</param>
        /// <returns></returns>
        public static List<PointAndItem> GetEdgesAndPoints(List<Edge> edges, Transform t)
        {
            // Two entries per edge curve (indices 0 and 1), plus a third (index 2) for arcs; for
            // example, three lines and one arc give ten entries. An exception returns whatever was
            // collected so far.
            List<PointAndItem> allEdgesAndPoints = new List<PointAndItem>();

            try
            {
                if (edges != null)
                {
                    if (t == null) { t = Transform.Identity; }

                    foreach (var item in edges)
                    {
                        if (item != null && item.Reference != null)
                        {

                            // While view geometry is in use, edges with no end-point reference are
                            // skipped, since those points could not be used as dimension
                            // references.
                            if (!CopiedGeometryHelper.SM_USE_VIEW_Geometry ||
                                item.GetEndPointReference(0) != null)
                            {

                                var curve = item.AsCurve();

                                if (curve != null)
                                {
                                    allEdgesAndPoints.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(curve, 0)), item, 0, curve));
                                    allEdgesAndPoints.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(curve, 1)), item, 1, curve));
                                    if (curve is Arc)
                                    {
                                        allEdgesAndPoints.Add(new PointAndItem(t.OfPoint(curve.GetMiddlePointOfCurve()), item, 2, curve));
                                    }
                                }



                            }


                        }



                    }
                }
            }
            catch { }

            return allEdgesAndPoints;
        }


        #endregion


        /// <summary>
        /// See title.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="activeView"></param>
        /// <returns></returns>
        public Element GetMainElement(IEnumerable<ElementOrLinkedElement> elements, View activeView)
        {




            if (AssemblyUtils.GetAssemblyFromElement(activeView) is AssemblyInstance ai)
            {

                var more = ai.GetMainElementOfAssembly(out List<Element> constat);
                if (more != null)
                {
                    return more;
                }



            }


            var categories = GLOBAL_DIMENSION_SETTINGS.ValidCategoriesForAssembly;

            // Rebar is removed from the category list, so it can never be chosen as the main
            // element by volume.
            categories.RemoveAll(x => x == BuiltInCategory.OST_Rebar);

            ElementMulticategoryFilter multiCatFilter =
                new ElementMulticategoryFilter(categories);

            var c = activeView.Document.GetElementsOfCategory(categories);

            // DefaultIfEmpty makes an empty match produce a single null, which Aggregate returns
            // without comparing, so the result is null. On equal volumes the earlier element is
            // kept, because only a strictly larger volume replaces it.
            return elements.Where(x => multiCatFilter.PassesFilter(x.Instance))
            .DefaultIfEmpty()
            .Aggregate((max, next) => next.Instance.GetVolume() > max.Instance.GetVolume() ? next : max)?.Instance;
        }
    }
}
