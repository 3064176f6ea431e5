/*
 * Holds the cuts, openings and side holes found on one Revit element, sorted by the side or view
 * they belong to. The Add methods build CutObject entries and merge them by their horizontal
 * faces: a repeated face adds only a new vertical side face to the existing entry. Setting an
 * opening-loop list rewrites each loop's Front/Back position into a start/end position for that
 * view. The filter methods measure each item's extent along a width and a height direction, using
 * the projected most distant points of its faces, and keep only items at least as large as the
 * threshold. Nearly every method swallows exceptions and then returns null, zero or an empty list,
 * or stops partway through.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings;
using TextNote = GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    /// <summary>
    /// Per-element store of cut data; it has no constructor logic, and its lists are filled from
    /// outside through the Add methods and the property setters.
    /// </summary>
    public class ElementCuts
    {
        public ElementPlanes planes;
        Element _element;
        /// <summary>
        /// CutObject entries built by AddCutByCutTopBottomFace and AddOpening; GetCutByFace,
        /// GetCutByFaceOpening and CalculateDepth search or walk this list.
        /// </summary>
        private List<CutObject> _cuts = new List<CutObject>();
        /// <summary>
        /// Opening and side-hole loops for the front view, replaced only through
        /// OpeningsAndSideHolesFront or by the size filter.
        /// </summary>
        private List<ClosedFaceLoop> _openingsAndSideHolesFront = new List<ClosedFaceLoop>();
        private List<ClosedFaceLoop> _openingsAndSideHolesLeft = new List<ClosedFaceLoop>();
        private List<ClosedFaceLoop> _openingsAndSideHolesTop = new List<ClosedFaceLoop>();
        /// <summary>
        /// Slantwise cuts are kept apart from Cuts, so GetCutByFace, GetCutByFaceOpening and
        /// CalculateDepth never see them.
        /// </summary>
        private List<CutObject> _slantwiseCuts = new List<CutObject>();

        /// <summary>
        /// Per-side Cut lists; front and back have no separate opening lists, and _CutsFront and
        /// _CutsBack are exposed as CutsFrontOpenings and CutsBackOpenings.
        /// </summary>
        private List<Cut> _CutsTop = new List<Cut>();
        private List<Cut> _CutsFront = new List<Cut>();
        private List<Cut> _CutsBack = new List<Cut>();

        public List<Cut> CutsBottomOpenings
        {
            get
            {
                return _CutsBottomOpenings;
            }
            set
            {
                _CutsBottomOpenings = value;
            }
        }

        public List<Cut> CutsTopOpenings
        {
            get
            {
                return _CutsTopOpenings;
            }
            set
            {
                _CutsTopOpenings = value;
            }
        }

        public List<Cut> CutsRightOpenings
        {
            get
            {
                return _CutsRightOpenings;
            }
            set
            {
                _CutsRightOpenings = value;
            }
        }

        public List<Cut> CutsLeftOpenings
        {
            get
            {
                return _CutsLeftOpenings;
            }
            set
            {
                _CutsLeftOpenings = value;
            }
        }

        /// <summary>
        /// Backed by _CutsFront, the same list the standard-cut filter treats as the front list, so
        /// any change made here shows up in both roles.
        /// </summary>
        public List<Cut> CutsFrontOpenings
        {
            get
            {
                return _CutsFront;
            }
            set
            {
                _CutsFront = value;
            }
        }

        /// <summary>
        /// Backed by _CutsBack; like the front property, it shares its list with the plain back-cut
        /// filtering.
        /// </summary>
        public List<Cut> CutsBackOpenings
        {
            get
            {
                return _CutsBack;
            }
            set
            {
                _CutsBack = value;
            }
        }

        public List<Cut> CutsTop
        {
            get
            {
                return _CutsTop;
            }
            set
            {
                _CutsTop = value;
            }
        }

        public List<Cut> CutsBottom
        {
            get
            {
                return _CutsBottom;
            }
            set
            {
                _CutsBottom = value;
            }
        }

        public List<Cut> CutsLeft
        {
            get
            {
                return _CutsLeft;
            }
            set
            {
                _CutsLeft = value;
            }
        }

        public List<Cut> CutsRight
        {
            get
            {
                return _CutsRight;
            }
            set
            {
                _CutsRight = value;
            }
        }

        #region opening lists
        /// <summary>
        /// Opening cuts for left, right, top and bottom are kept apart from the plain side lists
        /// declared below them.
        /// </summary>
        List<Cut> _CutsLeftOpenings = new List<Cut>();
        List<Cut> _CutsRightOpenings = new List<Cut>();
        List<Cut> _CutsTopOpenings = new List<Cut>();
        List<Cut> _CutsBottomOpenings = new List<Cut>();

        List<Cut> _CutsBottom = new List<Cut>();
        List<Cut> _CutsLeft = new List<Cut>();
        List<Cut> _CutsRight = new List<Cut>();
        #endregion opening lists

        /// <summary>
        /// All lists are created by field initialisers, so the properties return empty lists rather
        /// than null unless a setter assigns null.
        /// </summary>
        public ElementCuts()
        {
        }

        public List<CutObject> Cuts
        {
            get { return _cuts; }
            // Replaces the whole list, so later searches and merges work on the assigned list
            // only.
            set { _cuts = value; }
        }

        public List<ClosedFaceLoop> OpeningsAndSideHolesFront
        {
            get { return _openingsAndSideHolesFront; }
            set
            {
                // The list is stored before positions are fixed, so the loops are changed in
                // place; a null value is stored and the fix step's exception is swallowed.
                _openingsAndSideHolesFront = value;
                FixPositionType(_openingsAndSideHolesFront, TextNote.PositionType.Front);
            }
        }

        public List<ClosedFaceLoop> OpeningsAndSideHolesLeft
        {
            get { return _openingsAndSideHolesLeft; }
            set
            {
                // Same as the front setter, but Front/Back positions are mapped with the Left
                // view's start/end pair.
                _openingsAndSideHolesLeft = value;
                FixPositionType(_openingsAndSideHolesLeft, TextNote.PositionType.Left);
            }
        }

        public List<ClosedFaceLoop> OpeningsAndSideHolesTop
        {
            get { return _openingsAndSideHolesTop; }
            set
            {
                // Same as the front setter, using the Top view's start/end pair.
                _openingsAndSideHolesTop = value;
                FixPositionType(_openingsAndSideHolesTop, TextNote.PositionType.Top);
            }
        }

        /// <summary>
        /// sets the correct end and start of the opening 
        /// </summary>
        /// <param name="closedLoop"></param>
        /// <param name="positionType"></param>
        private void FixPositionType(List<ClosedFaceLoop> closedLoop, TextNote.PositionType positionType)
        {
            try
            {
                // GetFixData turns the view's position type into the pair of positions that stand
                // for the start and end of an opening in that view.
                TextNote.PositionType positionStart, positionEnd;
                CutInfo.GetFixData(positionType, out positionStart, out positionEnd);
                // Only loops marked Front or Back change: Front becomes positionStart and Back
                // becomes positionEnd, and every other position stays as it is; an exception (for
                // example a loop with no CutInfo) skips the rest of the list.
                foreach (var loop in closedLoop)
                {
                    if (loop.CutInfo.Position == TextNote.PositionType.Front)
                    {
                        loop.CutInfo.Position = positionStart;
                    }
                    else if (loop.CutInfo.Position == TextNote.PositionType.Back)
                    {
                        loop.CutInfo.Position = positionEnd;
                    }
                }
            }
            catch
            {
            }
        }

        public List<CutObject> SlantwiseCuts
        {
            get
            {
                return _slantwiseCuts;
            }

            set
            {
                // The assigned list becomes the one AddSlantWiseCut searches and appends to.
                _slantwiseCuts = value;
            }
        }

        /// <summary>
        /// returns the cut object by the passed top bottom face of the opening.
        /// if for example top bottom face of the opening is on the top of cut or bottom of cut then it returns also cut type of that face
        /// because it searches if top bottom face of the cut has been passed
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public CutObject GetCutByFace(PlanarFace f)
        {
            CutObject cut = null;
            try
            {
                // Returns the first cut whose horizontal or vertical faces contain f under
                // PlanarFace.Equals; null if there is no match or the search throws.
                cut = Cuts.Find(x => x.Horizontal.Faces.Any(y => y.Equals(f)) || x.Vertical.Faces.Any(y => y.Equals(f)));
            }
            catch
            {
            }
            return cut;
        }

        /// <summary>
        /// returns the cut object when it was initialized if it was opening then the child face must have it's parent opening top bottom face,
        /// and it should search if one of findable cut has the parameter openingFace
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public CutObject GetCutByFaceOpening(PlanarFace f)
        {
            CutObject cut = null;
            try
            {
                // Same search as GetCutByFace, but only Opening cuts qualify, so a face shared
                // with an ordinary cut does not return that cut.
                cut = Cuts.Find(x => x.CutType == CutType.Opening && (x.Horizontal.Faces.Any(y => y.Equals(f)) || x.Vertical.Faces.Any(y => y.Equals(f))));
            }
            catch
            {
            }
            return cut;
        }

        /// <summary>
        /// Creates or extends a cut identified by cutFace, whatever its type; a repeat call only
        /// adds a new vertical face, and its depth face, side faces and cutType are ignored.
        /// </summary>
        internal void AddCutByCutTopBottomFace(PlanarFace cutFace, PlanarFace cutSideFace, PlanarFace faceForMeauringDepth, List<PlanarFace> cutSideFaces, CutType cutType)
        {
            try
            {
                // Matches only on horizontal faces; a cut that holds cutFace only as a vertical
                // face does not count, and a new entry is created.
                var cut = Cuts.Find(x => x.Horizontal.Faces.Any(y => y.Equals(cutFace)));
                if (cut == null)
                {
                    cut = new CutObject();
                    cut.CutType = cutType;
                    cut.Horizontal.Faces.Add(cutFace);
                    cut.Vertical.Faces.Add(cutSideFace);
                    cut.DepthFrom.Faces.Add(faceForMeauringDepth);
                    cut.CutSides.Faces.AddRange(cutSideFaces);
                    Cuts.Add(cut);
                }
                else if (!cut.Vertical.Faces.Any(y => y.Equals(cutSideFace)))
                {
                    cut.Vertical.Faces.Add(cutSideFace);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// adding openingface 
        /// </summary>
        internal void AddOpening(List<PlanarFace> openingTopBottomFaces, PlanarFace openingSideFace, PlanarFace faceForMeauringDepth, List<PlanarFace> cutSideFaces, CutType cutType)
        {
            try
            {
                // Tests whether a face belongs to the incoming top/bottom set, so an existing
                // opening matches if it shares any one of those faces.
                var findFace = new Func<PlanarFace, bool>(y => openingTopBottomFaces.Any(x => x.Equals(y)));
                // Unlike AddCutByCutTopBottomFace, the cut type must also match, so cuts of other
                // types that share a face stay separate. Example: an opening already holding [T,
                // B] absorbs a later call with [B] and side face S by adding S only.
                var cut = Cuts.Find(x => x.CutType == cutType && x.Horizontal.Faces.Any(y => findFace(y)));
                if (cut == null)
                {
                    cut = new CutObject();
                    cut.CutType = cutType;
                    // All of the given top/bottom faces are stored, so later calls can match
                    // through any of them.
                    cut.Horizontal.Faces.AddRange(openingTopBottomFaces);
                    cut.Vertical.Faces.Add(openingSideFace);
                    cut.DepthFrom.Faces.Add(faceForMeauringDepth);
                    cut.CutSides.Faces.AddRange(cutSideFaces);
                    Cuts.Add(cut);
                }
                else if (!cut.Vertical.Faces.Any(y => y.Equals(openingSideFace)))
                {
                    cut.Vertical.Faces.Add(openingSideFace);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// adds the slantwise cut object to the list of slantwise cuts
        /// </summary>
        /// <param name="cutFace"></param>
        /// <param name="cutSideFace"></param>
        /// <param name="faceForMeauringDepth"></param>
        /// <param name="cutSideFaces"></param>
        /// <param name="cutType"></param>
        internal void AddSlantWiseCut(PlanarFace cutFace, PlanarFace cutSideFace, PlanarFace faceForMeauringDepth, List<PlanarFace> cutSideFaces, CutType cutType)
        {
            try
            {
                // Same create-or-merge rule as AddCutByCutTopBottomFace, but against SlantwiseCuts
                // and with a match on horizontal faces only.
                var cut = SlantwiseCuts.Find(x => x.Horizontal.Faces.Any(y => y.Equals(cutFace)));
                if (cut == null)
                {
                    cut = new CutObject();
                    cut.CutType = cutType;
                    cut.Horizontal.Faces.Add(cutFace);
                    cut.Vertical.Faces.Add(cutSideFace);
                    cut.DepthFrom.Faces.Add(faceForMeauringDepth);
                    cut.CutSides.Faces.AddRange(cutSideFaces);
                    SlantwiseCuts.Add(cut);
                }
                else if (!cut.Vertical.Faces.Any(y => y.Equals(cutSideFace)))
                {
                    cut.Vertical.Faces.Add(cutSideFace);
                }
            }
            catch
            {
            }
        }

        internal void CalculateDepth()
        {
            try
            {
                // Each CutObject in Cuts works out its own depth; slantwise cuts are not included,
                // and an exception in one cut stops the cuts that follow it.
                Cuts.ForEach(x => x.CalculateDepth());
            }
            catch
            {
            }
        }

        internal void CalculateEdgeJoins()
        {
            try
            {
                // Only the top cut list is passed on.
                CalculateEdgeJoins(CutsTop);
            }
            catch
            {
            }
        }

        private void CalculateEdgeJoins(List<Cut> cuts)
        {
            try
            {
                if (cuts != null)
                {
                    foreach (var cut in cuts)
                    {
                        for (int i = 0; i < cut.FacesInCut.Count; i++)
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(Document doc, XYZ wDir, XYZ hDir, double smallestSize)
        {
            try
            {
                // A zero threshold, within DoubleUtilities' tolerance, leaves all lists untouched;
                // otherwise each non-empty list is replaced with a newly built filtered list.
                if (!DoubleUtilities.IsDoublesEqual(smallestSize, 0))
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(_openingsAndSideHolesFront))
                    {
                        // Assigning the field directly skips the property setter, so positions are
                        // not remapped a second time.
                        _openingsAndSideHolesFront = FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _openingsAndSideHolesFront);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_openingsAndSideHolesLeft))
                    {
                        _openingsAndSideHolesLeft = FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _openingsAndSideHolesLeft);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_openingsAndSideHolesTop))
                    {
                        _openingsAndSideHolesTop = FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _openingsAndSideHolesTop);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a new list of the loops that pass the size test in every direction given; the
        /// input list is not changed.
        /// </summary>
        private List<ClosedFaceLoop> FilterOutHolsesAndOpeningsByItsPointsAndDirectionsSmallerThan(Document doc, XYZ wDir, XYZ hDir, double smallestSize, List<ClosedFaceLoop> openingsHoles)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(openingsHoles))
            {
                List<ClosedFaceLoop> ret = new List<ClosedFaceLoop>();
                foreach (var holesClFalseLoop in openingsHoles)
                {
                    // Null loops and loops without faces are left out of the result rather than
                    // kept.
                    if (holesClFalseLoop != null && !CollectionUtils.IsNullOrEmptyIList(holesClFalseLoop.Faces))
                    {
                        try
                        {
                            // A null direction skips that check; if a check throws, the loop is
                            // not rejected by that check.
                            if (wDir != null)
                            {
                                if (!MeetsRequiremetsByMostDistancePointsAndDirection(wDir, smallestSize, holesClFalseLoop.Faces))
                                {
                                    continue;
                                }
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (hDir != null)
                            {
                                // Example: with smallestSize 0.1, a loop 0.3 wide and 0.05 high
                                // passes the width check and then fails here, so it is dropped.
                                if (!MeetsRequiremetsByMostDistancePointsAndDirection(hDir, smallestSize, holesClFalseLoop.Faces))
                                {
                                    continue;
                                }
                            }
                        }
                        catch
                        {
                        }
                        ret.Add(holesClFalseLoop);
                    }
                }
                return ret;
            }
            return new List<ClosedFaceLoop>();
        }

        /// <summary>
        /// Runs the size filter over all ten per-side Cut lists; only cuts of the given subtype and
        /// exact runtime type are measured, and all others pass through.
        /// </summary>
        public void FilterOutStandartCutsByItsPointsAndDirectionsSmallerThan(Document doc, XYZ wDir, XYZ hDir, double smallestSize, CutSubType cutSybTypeEnum, Type typeOfCut)
        {
            try
            {
                // As with openings, a zero threshold turns the filter off.
                if (!DoubleUtilities.IsDoublesEqual(smallestSize, 0))
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsBack))
                    {
                        _CutsBack = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsBack, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsFront))
                    {
                        _CutsFront = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsFront, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsBottom))
                    {
                        _CutsBottom = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsBottom, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsTop))
                    {
                        _CutsTop = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsTop, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsLeft))
                    {
                        _CutsLeft = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsLeft, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsRight))
                    {
                        _CutsRight = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsRight, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsBottomOpenings))
                    {
                        _CutsBottomOpenings = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsBottomOpenings, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsLeftOpenings))
                    {
                        _CutsLeftOpenings = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsLeftOpenings, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsRightOpenings))
                    {
                        _CutsRightOpenings = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsRightOpenings, cutSybTypeEnum, typeOfCut);
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(_CutsTopOpenings))
                    {
                        _CutsTopOpenings = FilterOutCutsByItsPointsAndDirectionsSmallerThan(doc, wDir, hDir, smallestSize, _CutsTopOpenings, cutSybTypeEnum, typeOfCut);
                    }
                }
            }
            catch
            {
            }
        }

        private List<Cut> FilterOutCutsByItsPointsAndDirectionsSmallerThan(Document doc, XYZ wDir, XYZ hDir, double smallestSize, List<Cut> cuts, CutSubType cutSubtypeForFileter, Type cutType)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(cuts))
            {
                List<Cut> ret = new List<Cut>();
                foreach (var cutCutType in cuts)
                {
                    try
                    {
                        // GetType() is compared for exact equality, so subclasses of cutType are
                        // not measured; null cuts and cuts that do not match go to the else branch
                        // and are kept.
                        if (cutCutType != null && cutCutType.Info != null && cutCutType.Info.CutSubType == cutSubtypeForFileter && cutCutType.GetType() == cutType
                        && !CollectionUtils.IsNullOrEmptyIList(cutCutType.FacesInCut))
                        {
                            try
                            {
                                if (wDir != null)
                                {
                                    // A measured cut is dropped when its extent along the width
                                    // direction is zero or below the threshold.
                                    if (!MeetsRequiremetsByMostDistancePointsAndDirection(wDir, smallestSize, cutCutType.FacesInCut))
                                    {
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                if (hDir != null)
                                {
                                    if (!MeetsRequiremetsByMostDistancePointsAndDirection(hDir, smallestSize, cutCutType.FacesInCut))
                                    {
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // Reached only if neither direction check rejected the cut.
                            ret.Add(cutCutType);
                        }
                        else
                        {
                            ret.Add(cutCutType);
                        }
                    }
                    catch
                    {
                    }
                }
                return ret;
            }
            return new List<Cut>();
        }

        /// <summary>
        /// True only when the extent along dir is nonzero and at least smallestSize. Example: with
        /// smallestSize 0.2, 0.25 passes, 0.15 fails, and 0 fails because it counts as not
        /// measurable.
        /// </summary>
        private bool MeetsRequiremetsByMostDistancePointsAndDirection(XYZ dir, double smallestSize, List<FaceAndReference> cutFaces)
        {
            try
            {
                var dis = GetWidthHeightOfOpeningOrHoleOrCut(dir, cutFaces);
                if (!DoubleUtilities.IsDoublesEqual(dis, 0))
                {
                    if (dis < smallestSize)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch
            {
            }
            // Reached on a zero extent or an exception, so faces that cannot be measured are
            // rejected.
            return false;
        }

        /// <summary>
        /// Returns the extent of a set of faces along one direction, or 0 when the faces are empty,
        /// no extreme points are found, or an error occurs.
        /// </summary>
        public static double GetWidthHeightOfOpeningOrHoleOrCut(XYZ measureDir, List<FaceAndReference> cutFaces)
        {
            double dis = 0;
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(cutFaces))
                {
                    PointAndItem pWidth, pHeight;
                    // EdgeUtils supplies the two points of the faces that lie furthest apart along
                    // measureDir; pWidth and pHeight are just those two extremes.
                    EdgeUtils.GetMostDistantPointsByDirection(cutFaces, measureDir, out pWidth, out pHeight);
                    if (pWidth != null && pHeight != null)
                    {
                        // Both points are projected onto an unbounded line through the origin
                        // along measureDir, so only their spread along that direction counts.
                        // Example: projections at x = 2 and x = 5 on the X axis give 3.
                        var line = LineUtils.NewLineUnbound(XYZ.Zero, measureDir);
                        var xyzWidth = ProjectionUtils.GetPointProjected(line, pWidth.Point);
                        var xyzHeight = ProjectionUtils.GetPointProjected(line, pHeight.Point);
                        dis = xyzWidth.DistanceTo(xyzHeight);
                    }
                }
            }
            catch
            {
            }
            return dis;
        }
    }
}
