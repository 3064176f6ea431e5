/*
 * Builds width and height Measurement objects, each a set of points paired with Revit references,
 * for the openings, cuts and holes that ElementCuts lists for the front, top and left faces of an
 * element. The public CreateWidth and CreateHeight filter each face group and hand it to a private
 * worker. The worker sorts the loops into the _closedLoopOpenings and _virtualOpenings fields,
 * walks the side priority order, takes loops for each position through GetBySameByPosition, picks
 * the side the dimension goes on, and turns each group into references with GetReferenceArray. The
 * two loop fields are shared mutable state: each worker call overwrites them, and
 * GetBySameByPosition removes what it returns. Exceptions are swallowed at each level, so a
 * failing side or face yields fewer measurements rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.Extensions;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Utilities;
using GarveDex.Utilities.EnumUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    /// <summary>
    /// EC, View and perpendicularDirToDimension are not declared here and come from
    /// DimensionManagerBase.
    /// </summary>
    public class OpeningAndHolesDimensionManagerV2 : DimensionManagerBase
    {
        /// <summary>
        /// Supplies OpeningCuts.JoinDimensions, the Create*Dimensions switches and
        /// Global.PositioningRule, all read on every call.
        /// </summary>
        private readonly GlobalGeometryRule _config;
        /// <summary>
        /// Its transform T, or identity when null, is applied to edge points before they are
        /// projected in GetReferenceArray.
        /// </summary>
        private readonly CopiedGeometryHelper _h;
        private DimensionPositioningRules positioningRule;

        /// <summary>
        /// Main element boundary faces. The first and last entries serve as boundary planes for
        /// width references and as the candidate sides when a height dimension picks left or right.
        /// </summary>
        private readonly List<FaceAndReference> _mainElementLeftRight = new List<FaceAndReference>();
        /// <summary>
        /// Boundary faces whose first and last entries bound height references; width items use
        /// them to choose top or bottom.
        /// </summary>
        private readonly List<FaceAndReference> _mainElementTopBottom = new List<FaceAndReference>();

        /// <summary>
        /// Inner loops placed with the Front position (or Roofi in height) instead of being matched
        /// by their own position flags.
        /// </summary>
        private List<ClosedFaceLoop> _closedLoopOpenings = new List<ClosedFaceLoop>();
        /// <summary>
        /// Loops matched to positions by their CutInfo.Position; GetBySameByPosition drains this
        /// list as positions are visited.
        /// </summary>
        private List<ClosedFaceLoop> _virtualOpenings = new List<ClosedFaceLoop>();

        /// <summary>
        /// Stores the inputs and refreshes the geometry helper, so _h is refreshed before any
        /// measurement reads _h.T.
        /// </summary>
        public OpeningAndHolesDimensionManagerV2(
            CopiedGeometryHelper h,
            ElementCuts ec,
            List<FaceAndReference> mainElementLeftRight,
            View view,
            GlobalGeometryRule config,
            List<FaceAndReference> mainElementTopBottom)
            : base(view)
        {
            _h = h;
            _config = config;
            EC = ec;
            _mainElementLeftRight = mainElementLeftRight;
            _mainElementTopBottom = mainElementTopBottom;
            _h.Refresh();
        }

        /// <summary>
        /// Same initialisation as the other constructor, with the two boundary-face lists taken in
        /// a different parameter order.
        /// </summary>
        public OpeningAndHolesDimensionManagerV2(
            CopiedGeometryHelper h,
            ElementCuts ec,
            List<FaceAndReference> mainElementTopBottom,
            View view,
            bool x,
            GlobalGeometryRule config,
            List<FaceAndReference> mainElementLeftRight)
            : base(view)
        {
            _h = h;
            _config = config;
            EC = ec;
            _mainElementTopBottom = mainElementTopBottom;
            _mainElementLeftRight = mainElementLeftRight;
            _h.Refresh();
        }

        public List<Measurement> CreateWidth(XYZ searchDirection)
        {
            var measureList = new List<Measurement>();

            try
            {
                // When true, each position yields one joined measurement for all its loops. When
                // false, each loop gets its own measurement and side.
                var IN_ONE_LINE = _config.OpeningCuts.JoinDimensions;

                // Only Opening, Cut and Hole loops are passed on; other cut types are never
                // dimensioned here. Each side is wrapped separately, so a side that throws loses
                // only its own measurements.
                AddSideSafely(measureList, () => CreateWidth(
                    EC.OpeningsAndSideHolesFront.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));

                AddSideSafely(measureList, () => CreateWidth(
                    EC.OpeningsAndSideHolesTop.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));

                AddSideSafely(measureList, () => CreateWidth(
                    EC.OpeningsAndSideHolesLeft.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));
            }
            catch {}

            // Holds the front, top and left results in that order, minus any side that failed.
            return measureList;
        }

        public List<Measurement> CreateHeight(XYZ searchDirection)
        {
            var measureList = new List<Measurement>();

            try
            {
                // Same join switch as in CreateWidth, applied to height measurements.
                var IN_ONE_LINE = _config.OpeningCuts.JoinDimensions;

                // Mirrors CreateWidth: the three face groups are filtered to Opening, Cut and
                // Hole, and each side is isolated from failures in the others.
                AddSideSafely(measureList, () => CreateHeight(
                    EC.OpeningsAndSideHolesFront.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));

                AddSideSafely(measureList, () => CreateHeight(
                    EC.OpeningsAndSideHolesTop.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));

                AddSideSafely(measureList, () => CreateHeight(
                    EC.OpeningsAndSideHolesLeft.
                        FindAll(x => x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut || x.CutInfo.TypeOfCut == TypeOfCut.Hole)
                    , searchDirection, IN_ONE_LINE));
            }
            catch {}
            
            return measureList;
        }

        /// <summary>
        /// Runs one side's builder. If it throws, nothing from that side is added and target keeps
        /// what earlier sides contributed.
        /// </summary>
        private static void AddSideSafely(List<Measurement> target, Func<List<Measurement>> build)
        {
            try
            {
                target.AddRange(build());
            }
            catch {}
        }

        /// <summary>
        /// Width worker for one face group. It fills _closedLoopOpenings and _virtualOpenings,
        /// assigns loops to positions in priority order, and returns top-side measurements followed
        /// by bottom-side ones.
        /// </summary>
        private List<Measurement> CreateWidth(List<ClosedFaceLoop> OpeningsAndSideHoles, XYZ searchDirection, bool IN_ONE_LINE)
        {
            var measureList = new List<Measurement>();
            var measureListTop = new List<Measurement>();
            var measureListBottom = new List<Measurement>();

            // Example: an inner Opening loop lands here. An inner Hole or any outer loop goes to
            // _virtualOpenings, so holes are always matched by position.
            _closedLoopOpenings = OpeningsAndSideHoles.FindAll(x => x.IsInnerLoop && (x.CutInfo.TypeOfCut == TypeOfCut.Opening || x.CutInfo.TypeOfCut == TypeOfCut.Cut));
            _virtualOpenings = OpeningsAndSideHoles.FindAll(x => !x.IsInnerLoop || x.CutInfo.TypeOfCut == TypeOfCut.Hole);

            // With horizontal dimensions switched off, both lists are emptied, every position gets
            // an empty group and the result is empty.
            if (!_config.OpeningCuts.CreateHorizontalDimensions)
            {
                _closedLoopOpenings = new List<ClosedFaceLoop>();
                _virtualOpenings = new List<ClosedFaceLoop>();
            }

            // The priority order decides which position claims a virtual loop first, because
            // claimed loops are removed from _virtualOpenings.
            foreach (var ps in GlobalGeometryMeasureUtils.ToSidesPriority(false, false)) //width
            {
                var eclist = GetBySameByPosition(ps);

                // Closed-loop openings join the group on the Front pass, together with whatever
                // virtual loops matched Front.
                if (ps == PositionType.Front)
                    eclist.AddRange(_closedLoopOpenings);

                if (eclist.Count > 0)
                {
                    var ohAndFaces = ApplyVisibilityAndConvert(eclist, searchDirection);
                    // An IntermCut position returns Front here. Front is not Bottom, so such
                    // measurements go into the top list.
                    var topBottomPosition = PickTopOrBottom(ps);

                    if (IN_ONE_LINE)
                    {
                        // Lets the base class adjust the side through the ref argument before the
                        // measurement is tagged with it.
                        PickTopOrBottomLine(null, null, ref topBottomPosition);

                        // The measurement's endpoints are checked against the first and last
                        // left/right boundary faces.
                        var measureItem = GetReferenceArray(ohAndFaces, searchDirection, _mainElementLeftRight);
                        measureItem.SimplifiedDimensionPositionOnSide = topBottomPosition;
                        if (topBottomPosition == PositionType.Bottom)
                            measureListBottom.Add(measureItem);
                        else measureListTop.Add(measureItem);
                    }
                    else
                    {
                        foreach (var item in ohAndFaces)
                        {
                            if (item.OpeningOrHole != null)
                            {
                                PositionType topBottomSide = topBottomPosition;

                                // In per-loop mode, each loop may move to whichever of top or
                                // bottom is closer to it, starting from the position's default.
                                topBottomSide = item.PickTopBottomPossitionCloserToSides(View, _mainElementTopBottom, topBottomPosition);

                                PickTopOrBottomLine(null, null, ref topBottomSide);

                                var measureItem = GetReferenceArray(new List<OpeningHoleAndFaces> { item }, searchDirection, _mainElementLeftRight);

                                measureItem.SimplifiedDimensionPositionOnSide = topBottomSide;

                                if (topBottomSide == PositionType.Bottom)
                                    measureListBottom.Add(measureItem);
                                else measureListTop.Add(measureItem);
                            }
                        }
                    }
                }
            }

            // Both lists are reversed, so the result is the top list and then the bottom list,
            // each in the opposite order from how positions and loops were visited.
            measureListTop.Reverse();
            measureListBottom.Reverse();

            measureList.AddRange(measureListTop);
            measureList.AddRange(measureListBottom);

            return measureList;
        }

        /// <summary>
        /// Height worker for one face group. It mirrors CreateWidth but chooses left or right, and
        /// it treats Roofi cuts specially.
        /// </summary>
        private List<Measurement> CreateHeight(List<ClosedFaceLoop> OpeningsAndSideHoles, XYZ searchDirection, bool IN_ONE_LINE)
        {
            var measureList = new List<Measurement>();
            var measureListLeft = new List<Measurement>();
            var measureListRight = new List<Measurement>();

            // Split by IsInnerLoop alone, so inner holes are closed loops here, unlike in
            // CreateWidth.
            _closedLoopOpenings = OpeningsAndSideHoles.FindAll(x => x.IsInnerLoop);
            _virtualOpenings = OpeningsAndSideHoles.FindAll(x => !x.IsInnerLoop);

            // Evaluated on the full group before the vertical switch is checked, so it can be true
            // even when no loops remain.
            var isRofi = OpeningsAndSideHoles.Any(x => x.CutInfo.Position.Has(PositionType.Roofi));

            if (!_config.OpeningCuts.CreateVerticalDimensions)
            {
                _closedLoopOpenings = new List<ClosedFaceLoop>();
                _virtualOpenings = new List<ClosedFaceLoop>();
            }

            foreach (var ps in GlobalGeometryMeasureUtils.ToSidesPriority(false, true)) //height
            {
                var eclist = GetBySameByPosition(ps);

                // In the Roofi case, the Roofi pass collects all closed loops plus the
                // still-unclaimed virtual loops whose position is Front. Those Front loops are not
                // removed from _virtualOpenings.
                if (isRofi)
                {
                    if (ps == PositionType.Roofi)
                    {
                        eclist.AddRange(_closedLoopOpenings);
                        eclist.AddRange(_virtualOpenings.FindAll(x => x.CutInfo.Position.Is(PositionType.Front)));
                    }
                }
                else if (ps == PositionType.Front) 
                    eclist.AddRange(_closedLoopOpenings);
                
                // The Front pass is skipped only after GetBySameByPosition has already removed its
                // matching virtual loops, so those loops are dropped unless the Roofi pass took
                // them.
                if (isRofi && ps == PositionType.Front)
                    continue;

                if (eclist.Count > 0)
                {
                    var ohAndFaces = ApplyVisibilityAndConvert(eclist, searchDirection);
                    // Under EachElementAtItsOwn this follows PickTopOrBottom: Bottom gives Left
                    // and anything else gives Right.
                    var leftRightPosition = PickLeftOrRight(ps);

                    if (IN_ONE_LINE)
                    {
                        PickLeftOrRightLine(null, null, ref leftRightPosition);

                        // Height references are checked against the first and last top/bottom
                        // boundary faces.
                        var measureItem = GetReferenceArray(ohAndFaces, searchDirection, _mainElementTopBottom);
                        measureItem.SimplifiedDimensionPositionOnSide = leftRightPosition;
                        if (leftRightPosition == PositionType.Left)
                            measureListLeft.Add(measureItem);
                        else 
                            measureListRight.Add(measureItem);
                    }
                    else
                    {
                        foreach (var item in ohAndFaces)
                        {
                            if (item.OpeningOrHole != null)
                            {
                                // Starts from the position's default and may move to whichever
                                // left/right boundary face is closer to the loop.
                                PositionType leftRightSide = item.PickLeftOrRightPossitionCloserToSides(View, _mainElementLeftRight, leftRightPosition);

                                // position rule handling
                                if (_config.Global.PositioningRule == DimensionPositioningRules.EachElementAtItsOwn)
                                {
                                    // EachElementAtItsOwn overrides the closer-side choice and
                                    // ties the side to the position's top or bottom default.
                                    if (PickTopOrBottom(ps) == PositionType.Bottom)
                                        leftRightSide = PositionType.Left;
                                    else leftRightSide = PositionType.Right;
                                }
                                    
                                PickLeftOrRightLine(null, null, ref leftRightSide);

                                var measureItem = GetReferenceArray(new List<OpeningHoleAndFaces> { item }, searchDirection, _mainElementTopBottom);
                                measureItem.SimplifiedDimensionPositionOnSide = leftRightSide;

                                if (leftRightSide == PositionType.Left)
                                    measureListLeft.Add(measureItem);
                                else measureListRight.Add(measureItem);
                            }
                        }
                    }
                }
            }

            // The result is the reversed left list followed by the reversed right list.
            measureListLeft.Reverse();
            measureListRight.Reverse();

            measureList.AddRange(measureListLeft);
            measureList.AddRange(measureListRight);

            return measureList;
        }

        /// <summary>
        /// Returns the virtual loops whose position matches ps and removes them from
        /// _virtualOpenings. A loop claimed here is therefore not offered to later positions
        /// through this method.
        /// </summary>
        private List<ClosedFaceLoop> GetBySameByPosition(PositionType ps)
        {
            var resultList = new List<ClosedFaceLoop>();

            try
            {
                var eclist = new List<ClosedFaceLoop>();

                // A loop matches when HasCommonFlags reports that ps and the loop's cut position
                // overlap.
                Func<PositionType, PositionType, bool> checker = (cutPosition, neededPosition) => neededPosition.HasCommonFlags(cutPosition);

                // Both branches select the same matching loops from _virtualOpenings, in list
                // order.
                if (_config.Global.PositioningRule == DimensionPositioningRules.NoRule)
                {
                    foreach (var item in _virtualOpenings)
                    {
                        if (checker(item.CutInfo.Position, ps))
                            eclist.Add(item);
                    }
                }
                else eclist = _virtualOpenings.FindAll(x => checker(x.CutInfo.Position, ps));

                if (eclist.Count > 0)
                {
                    // Removal happens after selection, so the list being filtered is not changed
                    // while it is searched.
                    foreach (var item in eclist)
                    {
                        resultList.Add(item);
                        _virtualOpenings.Remove(item);
                    }
                }
            }
            catch{}

            // If an exception occurs part-way through, the loops moved so far are returned and the
            // remaining ones stay in _virtualOpenings.
            return resultList;
        }

        /// <summary>
        /// Maps a position to the top or bottom dimension side: IntermCut gives Front, other
        /// positions go through TopOrBottomLeftOrRightConfig with Bottom as its default, and an
        /// exception gives Bottom.
        /// </summary>
        private PositionType PickTopOrBottom(PositionType position)
        {
            PositionType result = PositionType.Bottom;

            try
            {
                if (position.Is(PositionType.IntermCut))
                {
                    return PositionType.Front;
                }

                var tbl_config = new TopOrBottomLeftOrRightConfig(PositionType.Bottom, true);
                return tbl_config.PickTopOrBottomLeftOrRight(position);
            }
            catch{}

            return result;
        }

        /// <summary>
        /// Maps a position to the left or right dimension side. EachElementAtItsOwn derives it from
        /// PickTopOrBottom; otherwise IntermCut gives Right, other positions use the config with
        /// Left as its default, and an exception gives Left.
        /// </summary>
        private PositionType PickLeftOrRight(PositionType position)
        {
            if (_config.Global.PositioningRule == DimensionPositioningRules.EachElementAtItsOwn)
            {
                if (PickTopOrBottom(position) == PositionType.Bottom)
                    return PositionType.Left;
                else return PositionType.Right;
            }

            PositionType result = PositionType.Left;

            try
            {
                if (position.Is(PositionType.IntermCut))
                {
                    return PositionType.Right;
                }

                var tbl_config = new TopOrBottomLeftOrRightConfig(PositionType.Left, false);
                return tbl_config.PickTopOrBottomLeftOrRight(position);
            }
            catch{}

            return result;
        }

        /// <summary>
        /// Wraps each loop with its own faces, in input order. No loop is filtered out here, so the
        /// output has one item per input loop.
        /// </summary>
        private List<OpeningHoleAndFaces> ApplyVisibilityAndConvert(List<ClosedFaceLoop> closedLoops, XYZ searchDirection)
        {
            var ohList = new List<OpeningHoleAndFaces>();

            foreach (var item in closedLoops)
            {
                var oh = new OpeningHoleAndFaces(item, item.Faces);
                ohList.Add(oh);
            }

            return ohList;
        }

        /// <summary>
        /// Collects the edge endpoints of every face in the given loops as points and references of
        /// one Measurement along searchDirection. Endpoints lying on the first or last main-element
        /// boundary plane are skipped, and so are points that repeat a point already taken along
        /// that direction.
        /// </summary>
        private Measurement GetReferenceArray(List<OpeningHoleAndFaces> openingsAndHoles, XYZ searchDirection, List<FaceAndReference> maineElementSides = null)
        {
            // Created before the try block, so any failure still returns this measurement with
            // whatever references were added up to then.
            var measureItem = new Measurement(searchDirection, perpendicularDirToDimension);

            var array = new ReferenceArray();

            try
            {
                var trans = _h.T ?? Transform.Identity;

                var faces = new List<Face>();
                var facesWithRef = new List<FaceAndReference>();

                foreach (var oh in openingsAndHoles)
                {
                    // Items without faces or without a loop contribute nothing.
                    if (oh.Faces != null && oh.OpeningOrHole != null)
                    {
                        faces.AddRange(oh.Faces.Select(x => x.Face));
                        facesWithRef.AddRange(oh.Faces);
                    }
                }

                var findEdges = new EdgeFinder(View, trans, faces, true, searchDirection);

                // maineElementSides must be non-null and non-empty. Otherwise First throws, the
                // catch returns an empty measurement, and this includes the null default.
                var MAIN_TOP_PLANE = maineElementSides.First().GetPlane();
                var MAIN_BOTTOM_PLANE = maineElementSides.Last().GetPlane();

                var STAIRS_DIST_CHECK = false;

                // Stairs mode applies only to the first face, and only when the group has more
                // than one face.
                bool IS_STAIRS = true;

                bool IS_ONE_FACE_MODE = false;

                if (faces.Count == 1)
                {
                    IS_STAIRS = false;
                }

                List<XYZ> points = new List<XYZ>();
                // Projecting onto this line through the origin reduces each endpoint to its
                // position along searchDirection. The duplicate and plane tests below use these
                // projected points.
                var DIMENSION_DIR_PROJ_LINE = LineUtils.NewLineUnbound(XYZ.Zero, searchDirection);

                // Counts faces so one-face mode is on only for the second face. Face 1 runs with
                // stairs on and one-face off, face 2 with stairs off and one-face on, and faces 3
                // onward with both off.
                int miConteo = 1;

                foreach (var faceq in facesWithRef)
                {
                    try
                    {
                        // A cylindrical face adds its origin as one reference when its first arc's
                        // vector is perpendicular to searchDirection and its axis runs along the
                        // view direction, in either sense.
                        if (faceq.Face is CylindricalFace)
                        {
                            var curves = faceq.Face.GetEdges();
                            List<Arc> arcs = new List<Arc>();

                            foreach (var ed in curves)
                            {
                                Curve cv = ed.AsCurve();
                                if (cv != null && cv is Arc)
                                {
                                    arcs.Add(cv as Arc);
                                }
                            }

                            if (arcs.Count > 0)
                            {
                                XYZ dirArc = arcs[0].GetVectorOfCurve();
                                if (searchDirection.IsVectorsPerpendicular(dirArc))
                                {
                                    if ((faceq.Face as CylindricalFace).Axis.IsVectorsEqualAnySide(View.ViewDirection))
                                    {
                                        measureItem.Add(faceq.GetOrigin(), faceq.Reference);
                                        array.Append(faceq.Reference);
                                    }
                                }
                            }
                        }
                    }
                    catch {}
                    

                    // The edges of every face, cylindrical or not, then go through the
                    // most-distant-edge search.
                    findEdges.AllEdges = faceq.Face.GetEdges();

                    Edge oneEdge = null;
                    Edge twoEdge = null;

                    findEdges.GetMostDistantEdges(ref oneEdge, ref twoEdge);

                    if (oneEdge != null && twoEdge != null)
                    {
                        // Swaps the edges when the vector between their start points points
                        // against searchDirection, so the four endpoints below are handled in a
                        // consistent order along the dimension.
                        if (oneEdge.Evaluate(0).GetVector(twoEdge.Evaluate(0)).DotProduct(searchDirection) < 0)
                        {
                            Edge tempEdge = oneEdge;
                            oneEdge = twoEdge;
                            twoEdge = tempEdge;
                        }

                        // Endpoints are transformed by _h.T before projection, while
                        // measureItem.Add below records the untransformed edge points.
                        XYZ e1p = DIMENSION_DIR_PROJ_LINE.GetPointProjected(
                            trans.OfPoint(oneEdge.Evaluate(0)));
                        XYZ e2p = DIMENSION_DIR_PROJ_LINE.GetPointProjected(
                            trans.OfPoint(twoEdge.Evaluate(0)));

                        XYZ e1p2 = DIMENSION_DIR_PROJ_LINE.GetPointProjected(
                            trans.OfPoint(oneEdge.Evaluate(1)));
                        XYZ e2p2 = DIMENSION_DIR_PROJ_LINE.GetPointProjected(
                            trans.OfPoint(twoEdge.Evaluate(1)));

                        // Each endpoint is tested against both boundary planes. One lying on
                        // either plane within DoubleUtilities tolerance is not referenced.
                        bool ofTopPlaneOne = DoubleUtilities.IsDoublesEqual(0, MAIN_BOTTOM_PLANE.PointProjectionOnPlane(e1p).DistanceTo(e1p));
                        bool ofTopPlaneTwo = DoubleUtilities.IsDoublesEqual(0, MAIN_BOTTOM_PLANE.PointProjectionOnPlane(e2p).DistanceTo(e2p));
                        bool ofBottomPlaneOne = DoubleUtilities.IsDoublesEqual(0, MAIN_TOP_PLANE.PointProjectionOnPlane(e1p).DistanceTo(e1p));
                        bool ofBottomPlaneTwo = DoubleUtilities.IsDoublesEqual(0, MAIN_TOP_PLANE.PointProjectionOnPlane(e2p).DistanceTo(e2p));

                        bool ofTopPlaneOne_2 = DoubleUtilities.IsDoublesEqual(0, MAIN_BOTTOM_PLANE.PointProjectionOnPlane(e1p2).DistanceTo(e1p2));
                        bool ofTopPlaneTwo_2 = DoubleUtilities.IsDoublesEqual(0, MAIN_BOTTOM_PLANE.PointProjectionOnPlane(e2p2).DistanceTo(e2p2));
                        bool ofBottomPlaneOne_2 = DoubleUtilities.IsDoublesEqual(0, MAIN_TOP_PLANE.PointProjectionOnPlane(e1p2).DistanceTo(e1p2));
                        bool ofBottomPlaneTwo_2 = DoubleUtilities.IsDoublesEqual(0, MAIN_TOP_PLANE.PointProjectionOnPlane(e2p2).DistanceTo(e2p2));

                        if (!ofTopPlaneOne && !ofBottomPlaneOne)
                        {
                            // Example with searchDirection along Z: endpoints at (0,0,5) and
                            // (0,3,5) both project to (0,0,5), so only the first one found is
                            // added, even when it comes from an earlier face.
                            if (!points.Any(x => x.IsAlmostEqualTo(e1p)))
                            {
                                // Gives the final say on the endpoint. It receives the current
                                // stairs and one-face flags, so the same point can pass for the
                                // first face and fail for later ones.
                                if (GlobalGeometryMeasureUtils.CheckForStairsSituation(
                                    STAIRS_DIST_CHECK, oneEdge.Evaluate(0), faces, faceq.Face, View.Document, perpendicularDirToDimension,
                                    trans, IS_STAIRS, IS_ONE_FACE_MODE))
                                {
                                    array.Append(oneEdge.GetEndPointReference(0));
                                    measureItem.Add(oneEdge.Evaluate(0), oneEdge.GetEndPointReference(0));
                                    points.Add(e1p);
                                }
                            }
                        }

                        if (!ofTopPlaneTwo && !ofBottomPlaneTwo)
                        {
                            if (!points.Any(x => x.IsAlmostEqualTo(e2p)))
                            {
                                if (GlobalGeometryMeasureUtils.CheckForStairsSituation(STAIRS_DIST_CHECK, twoEdge.Evaluate(0), faces, faceq.Face, View.Document,
                                    perpendicularDirToDimension, trans, IS_STAIRS, IS_ONE_FACE_MODE))
                                {
                                    array.Append(twoEdge.GetEndPointReference(0));
                                    measureItem.Add(twoEdge.Evaluate(0), twoEdge.GetEndPointReference(0));
                                    points.Add(e2p);
                                }
                            }
                        }

                        // The end parameters of both edges go through the same plane, duplicate
                        // and stairs checks as the start points.
                        if (!ofTopPlaneOne_2 && !ofBottomPlaneOne_2)
                        {
                            if (!points.Any(x => x.IsAlmostEqualTo(e1p2)))
                            {
                                if (GlobalGeometryMeasureUtils.CheckForStairsSituation(STAIRS_DIST_CHECK, oneEdge.Evaluate(1), faces, faceq.Face, View.Document,
                                    perpendicularDirToDimension, trans, IS_STAIRS, IS_ONE_FACE_MODE))
                                {
                                    array.Append(oneEdge.GetEndPointReference(1));
                                    measureItem.Add(oneEdge.Evaluate(1), oneEdge.GetEndPointReference(1));
                                    points.Add(e1p2);
                                }
                            }
                        }

                        if (!ofTopPlaneTwo_2 && !ofBottomPlaneTwo_2)
                        {
                            if (!points.Any(x => x.IsAlmostEqualTo(e2p2)))
                            {
                                if (GlobalGeometryMeasureUtils.CheckForStairsSituation(STAIRS_DIST_CHECK, twoEdge.Evaluate(1), faces, faceq.Face, View.Document,
                                    perpendicularDirToDimension, trans, IS_STAIRS, IS_ONE_FACE_MODE))
                                {
                                    array.Append(twoEdge.GetEndPointReference(1));
                                    measureItem.Add(twoEdge.Evaluate(1), twoEdge.GetEndPointReference(1));
                                    points.Add(e2p2);
                                }
                            }
                        }
                    }

                    miConteo++;

                    if (miConteo == 2)
                        IS_ONE_FACE_MODE = true;
                    else IS_ONE_FACE_MODE = false;

                    // Cleared after every face, so only the first face in facesWithRef is ever
                    // checked in stairs mode.
                    IS_STAIRS = false;
                }
            }
            catch{}

            // The measurement holds its references in the order they passed: start of oneEdge,
            // start of twoEdge, end of oneEdge, end of twoEdge, face by face.
            return measureItem;
        }
    }
}
