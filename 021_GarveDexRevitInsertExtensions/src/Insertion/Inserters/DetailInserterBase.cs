/*
 * Places Revit family instances (details) on a host element according to an SDRule, along either a
 * point-based path or a line-based path. InsertDetails calls SetRule to load the rule and its
 * family symbol. It then asks the layouter for points or lines along the host's length, height and
 * width curves and hands them to the InsertDetail overloads. For points, a face-searching
 * direction is resolved per point, FindInsertPosition finds the farthest host face along that
 * direction, the results are grouped per direction and filtered by PointInsertionValidator, and
 * each survivor becomes an instance that AfterInsertDetails then connects to elements. For lines,
 * each line is moved onto the farthest face and a line-based instance is created there. Subclasses
 * decide through GetElementHost which ElementHost owns a given insertion point.
 */
using Autodesk.Revit.DB;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.CreateElementUtils;
using GarveDex.Geometry;
using static GarveDex.Geometry.TransformUtils;
using GarveDex.MepUtils;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Insertion.SmartRotateFlip;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using GarveDex.Revit.InsertExtensions.Spliting;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.Extentions;
using GarveDex.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.InsertExtensions.IOC;
using FamilyParameter = Autodesk.Revit.DB.FamilyParameter;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using GarveDex.Revit.InsertExtensions.Insertion.Validators;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters
{
    public abstract class DetailInserterBase : IDetailInserter
    {
        /// <summary>
        /// Shared state for every insertion. The host, layouter and document are set once in the
        /// constructor; _rule and _familySymbol are replaced on each SetRule call and are read by
        /// all the InsertDetail overloads.
        /// </summary>
        protected ElementHostBase _elementHostBase;
        protected SDRule _rule;
        protected FamilySymbol _familySymbol;
        protected Document _doc;
        protected IDetailsLayouter _layouter;
        protected IInsertionValidator _pointInsertionValidator;
        protected IEqualityComparer<XYZ> _pointEqualityComparer;

        /// <summary>
        ///	The distance for searching the faces of the elements.
        /// </summary>
        protected double _faceSearchingDistance => _elementHostBase.HeightCurve.Length + _elementHostBase.WidthCurve.Length +
                                          _elementHostBase.LengthCurve.Length;

        /// <summary>
        /// Only elementHostBase is null-checked; doc and layouter are stored as given. The
        /// validator starts as an EmptyValidator, and the comparer keys the per-direction groups in
        /// the point InsertDetail overload.
        /// </summary>
        public DetailInserterBase(ElementHostBase elementHostBase, Document doc, IDetailsLayouter layouter)
        {
            if (elementHostBase == null)
            {
                throw new ArgumentNullException(nameof(elementHostBase), "ElementHostBase connot be null");
            }

            _elementHostBase = elementHostBase;
            _layouter = layouter;
            _doc = doc;
            PointInsertionValidator = new EmptyValidator();
            _pointEqualityComparer = new PointEqualityComparer();
        }

        /// <summary>
        ///  Inserts the details on the element represented by <see cref="ElementHostBase"/> base on <see cref="SDRule"/> rule. 
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public IEnumerable<DetailInsertion> InsertDetails(SDRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule), "SDRule connot be null");
            }

            // For the MEP hangers tool, a top/bottom connection on a vertical MEP host yields an
            // empty list before SetRule runs, so _rule keeps whatever the previous call set.
            if (SmartDetailsToolTypeExtensions.IsMepHanges(SmartDetailsGlobalSettings.SmartDetailsToolType))
            {
                if (rule.ConnTypeSettings.ConnectionType.IsTopBottom())
                {
                    if ((_elementHostBase as IMepHost)?.IsVertical() == true)
                    {
                        return new List<DetailInsertion>();
                    }
                }
            }

            SetRule(rule);
            var insertions = new List<DetailInsertion>();
            // Point-based rules go through the layouter's point methods. Knee and hanger
            // connections use face layouts and return early; every other point rule falls through
            // to the generic layout further down.
            if (rule.IsPointBased())
            {
                IEnumerable<PointDetailInsertion> points = null;
                // special case when we are inserting knees or hangers.
                if (rule.ConnTypeSettings.ConnectionType.IsValidConnection())
                {
                    if (rule.ConnTypeSettings.ConnectionType == ConnectionType.TopWithKnee ||
                        rule.ConnTypeSettings.ConnectionType == ConnectionType.BottomWithHanger)
                    {
                        // BothSides makes two passes over the length × width face, one at the
                        // start location and one at the end location. Each pass passes its own
                        // location as the searching direction instead of the rule's XAxis
                        // location.
                        if (rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.BothSides)
                        {
                            points = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve,
                                Location.DoubleLocationStart);
                            insertions.AddRange(InsertDetail(points, Location.DoubleLocationStart));

                            points = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve,
                                Location.DoubleLocationEnd);
                            insertions.AddRange(InsertDetail(points, Location.DoubleLocationEnd));
                            return insertions;
                        }
                        // Hangers are laid out on the height × width face, while knees (the else
                        // branch) use the length × width face. Both use the rule's XAxis location
                        // and the default searching direction.
                        if (rule.ConnTypeSettings.ConnectionType == ConnectionType.BottomWithHanger)
                        {
                            points = _layouter.LayoutPointsOnFace(_elementHostBase.HeightCurve, _elementHostBase.WidthCurve,
                                rule.XAxis.Location);
                            var layoutLine = GetLayoutLine();
                            var arrayLine = GetArrayLine();

                            var hangerInsertions = InsertDetail(points);
                            insertions.AddRange(hangerInsertions);
                            return insertions;
                        }
                        else
                        {
                            points = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve,
                                rule.XAxis.Location);
                            var layoutLine = GetLayoutLine();
                            var arrayLine = GetArrayLine();

                            var kneeInsertions = InsertDetail(points);
                            insertions.AddRange(kneeInsertions);
                            return insertions;
                        }
                    }
                }

                // Generic point layout: the layout line and the array line come from the rule kind
                // (see the static GetLayoutLine and GetArrayLine), and the layouter spreads points
                // over them.
                var line = GetLayoutLine();
                var line2 = GetArrayLine();

                points = _layouter.LayoutPoints(line, line2).ToList();

                var pointInsertions = InsertDetail(points);
                insertions.AddRange(pointInsertions);
            }
            else if (rule.IsLineBasedRule())
            {
                // Line-based rules get their lines from the same two curves; each line is then
                // placed once per face-searching direction.
                var lines = _layouter.LayoutLines(GetLayoutLine(),GetArrayLine()).ToList();
                insertions.AddRange(InsertDetail(lines));
            }

            // A rule that is neither point-based nor line-based produces an empty list.
            return insertions;
        }

        // helper method
        public IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions)
        {
            // Uses the current rule's XAxis location as the fallback searching direction, so
            // SetRule must have been called first.
            return InsertDetail(detailInsertions, _rule.XAxis.Location);
        }

        //specific method, rules could use it to provide more info for the insertion !!!!
        public virtual IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions,
            Location searchingDirection)
        {
            // Iterator method: no document changes happen until the result is enumerated. The
            // dictionary groups insert infos by face-searching direction, and the point comparer
            // merges nearly equal vectors coming from different points into one group, so the
            // validator later sees all candidates for one face together.
            var hostInsertInfos = new Dictionary<XYZ, HostInsertInfo>(_pointEqualityComparer);
            var insertedDetails = new List<PointDetailInsertion>();
            // Split rules create no family instances on faces. The host MEP curve is split at
            // every layout location and union fittings are inserted between the pieces. Each
            // fitting is wrapped as an insertion at its own location point, with no face and a
            // unit vertical line as its searching line. This branch skips AfterInsertDetails, so
            // no element connections are made.
            if (_rule.IsSplitRule)
            {
                var splitter = new MepSplitter(_doc, _familySymbol);
                var points = detailInsertions.Select(x => x.LayoutLocation).ToList();
                var fittings = splitter.SplitAndInsertUnionFittingsBetween((_elementHostBase as ElementHost).Element.Instance as MEPCurve, points);
                foreach (var item in fittings)
                {
                    var insertion = new PointDetailInsertion(item.GetLocationPointPoint(), _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists);
                    insertion.SetInsertedDetail(item, _elementHostBase as ElementHost, _rule, item.GetLocationPointPoint(), null, LineUtils.NewLineBound(XYZ.Zero, XYZ.Zero + XYZ.BasisZ * 1D));
                    if (insertion != null)
                    {
                        insertedDetails.Add(insertion);
                    }
                }

                foreach (var item in insertedDetails)
                {
                    yield return item;
                }
            }

            else
            {
                // Each layout point contributes zero or more insert infos, one per accepted
                // searching direction.
                foreach (var detailInsertion in detailInsertions)
                {
                    //fix for MEP.
                    if ((_elementHostBase as IMepHost)?.IsVertical(detailInsertion.LayoutLocation) == true && detailInsertion.PlaceOnHostSideValidator?.GetVectorToConnectedElement() != null)
                    {
                        // On a vertical MEP segment that has a known connected-element vector,
                        // that vector is converted into the face normal the family expects for the
                        // vertical MEP hand. It becomes the single search direction, and
                        // topByProject is forced to false.
                        var direction = detailInsertion.PlaceOnHostSideValidator.GetVectorToConnectedElement();
                        direction = new FamilyPlacementDatumModelInstance(_familySymbol).GetNeededFaceNormal(direction, FamilyPlacementDatumModel.GetVerticalMepHand());
                        var insertInfo = FindInsertPosition(detailInsertion, direction, false);
                        if (insertInfo != null)
                        {
                            if (!hostInsertInfos.ContainsKey(direction))
                            {
                                hostInsertInfos.Add(direction, new HostInsertInfo(_elementHostBase, _rule, direction));
                            }
                            hostInsertInfos[direction].InsertInfos.Add(insertInfo);
                        }
                    }

                    else
                    {
                        // The searching mode is top-by-project when the rule reverses the beam or
                        // the insertion requests it. In that mode the side validator is bypassed
                        // further down.
                        var topByProject = _rule.DetailSettings.ReverseBeam || detailInsertion.TopByProject;
                        // Default candidate directions come from the host, using the insertion's
                        // own SearchingDirection when it has one and the method argument
                        // otherwise. The branches below replace them, with precedence:
                        // connected-element axis on framing, single default direction, list of
                        // default directions, then the insertion's SearchingDirection.
                        IEnumerable<XYZ> topProjectSearchingDirections = _elementHostBase.GetFaceSearchingDirections(detailInsertion.SearchingDirection ?? searchingDirection, topByProject).ToList();
                        // On structural framing with side or height rules, each candidate is
                        // swapped for the connected element's direction or its negation, depending
                        // on which side the candidate points to. The number of directions stays
                        // the same, but all of them now lie on the connection axis.
                        if (detailInsertion.ConnectedElementDirectionFromConnection != null && _elementHostBase is StructuralFramingHost &&
                            (_rule.IsSideRule() || _rule.IsHeightRule()))
                        {
                            if (detailInsertion.SearchingDirection is not null)
                            {
                                topProjectSearchingDirections = _elementHostBase.GetFaceSearchingDirections(detailInsertion.SearchingDirection.Value, _rule).ToList();
                            }
                            var myNewDir = new List<XYZ>();

                            foreach (var item in topProjectSearchingDirections)
                            {
                                if (item.IsVectorPointingToSide(detailInsertion.ConnectedElementDirectionFromConnection))
                                {
                                    myNewDir.Add(detailInsertion.ConnectedElementDirectionFromConnection);
                                }
                                else
                                {
                                    myNewDir.Add(detailInsertion.ConnectedElementDirectionFromConnection.Negate());
                                }
                            }

                            topProjectSearchingDirections = myNewDir;
                        }
                        else if (detailInsertion.DefaultSearchingDirection != null)
                        {
                            // A zero default direction yields no directions at all, so that point
                            // gets no insert info.
                            topProjectSearchingDirections = !detailInsertion.DefaultSearchingDirection.IsAlmostEqualTo(XYZ.Zero) ? new[] { detailInsertion.DefaultSearchingDirection } : Enumerable.Empty<XYZ>();
                        }
                        else if (detailInsertion.DefaultSearchingDirections != null)
                        {
                            // Only the vector part of each default-direction tuple is used here;
                            // GetFaceSearchingLine later reads the tuple list again for the actual
                            // line.
                            topProjectSearchingDirections = detailInsertion.DefaultSearchingDirections.Select(x => x.Item1);
                        }
                        else if (detailInsertion.SearchingDirection is not null)
                        {
                            topProjectSearchingDirections = _elementHostBase.GetFaceSearchingDirections(detailInsertion.SearchingDirection.Value, _rule).ToList();
                        }

                        foreach (var direction in topProjectSearchingDirections)
                        {
                            // A direction is tried when there is no side validator, when the
                            // validator allows that host side, or when top-by-project overrides
                            // the side check.
                            if (detailInsertion.PlaceOnHostSideValidator == null || detailInsertion.PlaceOnHostSideValidator.IsAllowedToPlaceOnHostSide(direction) || topByProject)
                            {
                                var insertInfo = FindInsertPosition(detailInsertion, direction, topByProject);

                                if (insertInfo != null)
                                {
                                    if (!hostInsertInfos.ContainsKey(direction))
                                    {
                                        hostInsertInfos.Add(direction, new HostInsertInfo(_elementHostBase, _rule, direction));
                                    }
                                    hostInsertInfos[direction].InsertInfos.Add(insertInfo);
                                }
                            }
                        }
                    }
                }
                // The validator runs only after every point has been processed, once per direction
                // group. Valid infos are then turned into instances, and failed creations (null)
                // are dropped.
                foreach (var host in hostInsertInfos.Values)
                {
                    foreach (var insertInfo in PointInsertionValidator.GetValidInsertions(host.Host, host.Rule,
                        host.FaceSearchingDirection, host.InsertInfos))
                    {
                        var inserted = InsertPointDetail(insertInfo, _familySymbol);
                        if (inserted != null)
                        {
                            insertedDetails.Add(inserted);
                        }
                    }
                }
                // Connections are made lazily by AfterInsertDetails as the caller enumerates these
                // results.
                var retorndata = AfterInsertDetails(insertedDetails);
                foreach (var item in retorndata)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Lazily connects each inserted detail to the host that owns its insert location, cutting
        /// geometry only when the rule's join type is CutGeometry. Any exception from the
        /// connection is discarded, and the insertion is still yielded.
        /// </summary>
        protected IEnumerable<PointDetailInsertion> AfterInsertDetails(List<PointDetailInsertion> insertions)
        {
            foreach (var insertion in insertions)
            {
                var elementHost = GetElementHost(insertion.InsertLocation);

                try
                {
                    insertion.ConnectToElements(elementHost, _rule.ConnTypeSettings, _rule.DetailSettings.GeometryCutJoinType == GeometryCutJoinType.CutGeometry, _rule);
                }
                catch
                {

                }

                yield return insertion;
            }
        }

        /// <summary>
        /// The face-searching directions are computed once from the rule's XAxis location and
        /// shared by all lines, so each line can produce as many insertions as there are
        /// directions.
        /// </summary>
        public IEnumerable<LineDetailInsertion> InsertDetail(IEnumerable<Line> lines)
        {
            var lineInsertions = new List<LineDetailInsertion>();
            var faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(_rule.XAxis.Location, _rule);
            foreach (var line in lines)
            {
                lineInsertions.AddRange(InsertDetail(line, _familySymbol, faceSearchingDirections));
            }

            return lineInsertions;
        }

        /// <summary>
        /// Inserts a detail between 2 points.
        /// </summary>
        /// <param name="line">The line which defines the 2 points.</param>
        /// <param name="familySymbol">The family symbol to be inserted.</param>
        /// <param name="faceSearchingDirections">The face searching direction to define how to search for the face extending the <paramref name="line"/>.</param>
        /// <returns></returns>
        public virtual IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol,
            IEnumerable<XYZ> faceSearchingDirections)
        {
            // Each direction builds a searching line from the line's center, finds the farthest
            // face, and translates the whole line so its center lands on that face. For example, a
            // line from (0,0,0) to (2,0,0) has center (1,0,0); a face point of (1,0,3) moves it to
            // (0,0,3)–(2,0,3). Directions without a searching line or a face are skipped.
            var insertions = new List<LineDetailInsertion>();
            var center = LineUtils.GetCenter(line);
            foreach (var direction in faceSearchingDirections)
            {
                var faceSearchingLine = _elementHostBase.GetFaceSearchingLine(center, direction);
                if (faceSearchingLine == null)
                    continue;
                var face = _elementHostBase.GetFarestFace(faceSearchingLine, out var pointOnFace);
                if (face == null)
                    continue;
                var insertion = InsertLineDetail(familySymbol, face, LineUtils.MoveLine(line, pointOnFace - center), faceSearchingLine);
                if (insertion != null)
                    insertions.Add(insertion);
            }

            return insertions;
        }

        /// <summary>
        /// Returns the ElementHost that owns the given point. A null result makes InsertPointDetail
        /// skip that insertion.
        /// </summary>
        protected abstract ElementHost GetElementHost(XYZ insertionPoint);

        /// <summary>
        /// Must run before any InsertDetail overload, because they all read _rule and
        /// _familySymbol. The symbol is looked up from the rule's FamilySymbolId and activated if
        /// needed before placement.
        /// </summary>
        public void SetRule(SDRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule), "rule cannot be null");
            }

            _rule = rule;
            _familySymbol = _doc.GetElement(_rule.DetailSettings.FamilySymbolId) as FamilySymbol;
            _familySymbol.ActivateSymbolIfNeeded();
        }

        public Line GetLayoutLine()
        {
            return GetLayoutLine(_rule, _elementHostBase);
        }

        public Line GetArrayLine()
        {
            return GetArrayLine(_rule, _elementHostBase);
        }

        /// <summary>
        /// Side point, height point, horizontal side line and height line rules lay out along the
        /// host's length curve. End point, vertical side line and end line rules use the height
        /// curve. Any other rule gives null. The first group is checked first.
        /// </summary>
        public static Line GetLayoutLine(SDRule rule, ElementHostBase elementHostBase)
        {
            if (rule.IsSidePointRule() || rule.IsHeightPointRule() || rule.IsHorizontalSideLineRule() ||
                rule.IsHeightLineRule())
            {
                return elementHostBase.LengthCurve;
            }
            if (rule.IsEndPointRule() || rule.IsVerticalSideLineRule() || rule.IsEndLineRule())
            {
                return elementHostBase.HeightCurve;
            }

            return null;
        }

        /// <summary>
        /// With ReverseBeam, a project direction is picked by rule kind, and a later matching
        /// branch overrides an earlier one. The host's defining line parallel to that direction, in
        /// either sense, is returned when one exists. Otherwise, or without ReverseBeam, the fixed
        /// mapping below applies: side point and horizontal side line use height,
        /// end/height/end-line kinds use width, and vertical side line uses length.
        /// </summary>
        public static Line GetArrayLine(SDRule rule, ElementHostBase elementHostBase)
        {
            if (rule.DetailSettings.ReverseBeam)
            {
                XYZ tempDirection = null;
                if (rule.IsSidePointRule() || rule.IsHorizontalSideLineRule())
                {
                    tempDirection = elementHostBase.GetDirectionByProject(Location.DoubleLocationTop);
                }

                if (rule.IsEndPointRule() || rule.IsHeightPointRule() || rule.IsHeightLineRule() || rule.IsEndLineRule())
                {
                    tempDirection = elementHostBase.GetDirectionByProject(Location.DoubleLocationFront);
                }

                if (rule.IsVerticalSideLineRule())
                {
                    tempDirection = elementHostBase.GetDirectionByProject(Location.DoubleLocationBack);
                }

                if (tempDirection is not null)
                {
                    var definingLine = elementHostBase.GetDefiningLines()
                        ?.FirstOrDefault(x => x.Direction.IsVectorsEqualAnySide(tempDirection));
                    if (definingLine is not null)
                    {
                        return definingLine;
                    }
                }
            }

            if (rule.IsSidePointRule() || rule.IsHorizontalSideLineRule())
            {
                return elementHostBase.HeightCurve;
            }

            if (rule.IsEndPointRule() || rule.IsHeightPointRule() ||rule.IsHeightLineRule() || rule.IsEndLineRule())
            {
                return elementHostBase.WidthCurve;
            }

            if (rule.IsVerticalSideLineRule())
            {
                return elementHostBase.LengthCurve;
            }
            return null;
        }

        /// <summary>
        /// The setter rejects null, so the grouping step in the point InsertDetail overload always
        /// has a validator to call.
        /// </summary>
        public IInsertionValidator PointInsertionValidator
        {
            get => _pointInsertionValidator;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(PointInsertionValidator));
                }
                _pointInsertionValidator = value;
            }
        }

        /// <summary>
        /// Returns null when no searching line or no face is found, and that direction is then
        /// dropped for the point. With ReverseBeam, the alternative searching line starts at the
        /// found location and runs along the normal of the side plane. That plane is taken from the
        /// half of the searching line running from its center to its end.
        /// </summary>
        protected virtual InsertInfo FindInsertPosition(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection, bool topByProject)
        {
            var faceSearchingLine = GetFaceSearchingLine(detailInsertion, faceSearchingDirection);
            if (faceSearchingLine == null) return null;

            var insertFace = _elementHostBase.GetFarestFace(faceSearchingLine, out var insertionLocation);
            if (insertFace == null) return null;

            var alternativeFaceSearchingLine = faceSearchingLine;
            if (_rule.DetailSettings.ReverseBeam)
            {
                var sideplane = _elementHostBase.GetSidePlane(Line.CreateBound(faceSearchingLine.GetCenter(), faceSearchingLine.GetEndPoint(1)));
                alternativeFaceSearchingLine = _elementHostBase.GetFaceSearchingLine(insertionLocation, sideplane.Normal);
            }

            // create the insert info.
            return new InsertInfo(detailInsertion, insertFace,
                insertionLocation, alternativeFaceSearchingLine, _elementHostBase.GetSingleLocationFormDoubleLocationAndSearchingDirection(faceSearchingDirection, topByProject,detailInsertion.SearchingDirection), () =>
                {
                    // This delegate repeats the farthest-face search on the original searching
                    // line each time it is invoked.
                    return _elementHostBase.GetFarestFace(faceSearchingLine, out insertionLocation);
                });
        }

        /// <summary>
        /// Gets the face searching line based on the detail being inserted's location and the face searching dirrection.
        /// </summary>
        /// <param name="detailInsertion"></param>
        /// <param name="faceSearchingDirection"></param>
        /// <returns></returns>
        protected Line GetFaceSearchingLine(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection)
        {
            // The precedence matches the direction selection in InsertDetail: a single default
            // direction ignores faceSearchingDirection entirely, a default-direction list uses it
            // to pick the line, and otherwise the host builds the line from the layout location.
            if (detailInsertion.DefaultSearchingDirection != null)
            {
                return detailInsertion.GetDefaultFaceSearchingLine();
            }

            if (detailInsertion.DefaultSearchingDirections != null)
            {
                return detailInsertion.GetDefaultFaceSearchingLine(faceSearchingDirection);
            }

            return _elementHostBase.GetFaceSearchingLine(detailInsertion.LayoutLocation, faceSearchingDirection);
        }

        /// <summary>
        /// Creates and orients one point instance. The reference direction comes from the host and
        /// is negated for reversed beams. Any exception deletes a partly created instance that is
        /// still valid and returns null, so a failed point leaves no element behind.
        /// </summary>
        protected PointDetailInsertion InsertPointDetail(InsertInfo insertInfo, FamilySymbol familySymbol)
        {
            FamilyInstance instance = null;
            try
            {
                var elementHost = GetElementHost(insertInfo.InsertLocation);
                if (elementHost == null) return null;

                var referenceDirecton = elementHost.GetReferenceDirection(insertInfo.FaceSearchingLine.Direction, _rule.XAxis.Location, insertInfo.Insertion.PlaceOnHostSideValidator, _rule.DetailSettings.ReverseBeam);

                if (_rule.DetailSettings.ReverseBeam)
                {
                    referenceDirecton = -referenceDirecton;
                }

                // Because of short-circuiting, the model query runs only when the insertion asks
                // not to place where another detail already exists.
                if (!insertInfo.Insertion.DoNotPlaceDetailInPointIfAnotherDetailExists ||
                    !CheckIfModelAlreadyHasPointBasedDetailsInPoint(insertInfo.InsertLocation, _doc))
                {
                    instance = InsertPointDetailCreateInstance(insertInfo, familySymbol, elementHost, referenceDirecton);
                }

                // if the new instance is null, return null.
                PointDetailInsertion insertion = null;
                if (instance != null)
                {
                    var fliper = new AdditionalFliperOnLTAndButtAndOtherConnections();
                    fliper.FlipRotateIfNeeded(_rule, instance, insertInfo, elementHost);

                    // When the reference direction is flagged, the document is regenerated so the
                    // instance's orientation is current before rotating. The rotation axis is the
                    // searching direction, or hand × facing when the detail plane is used.
                    if (insertInfo.InsertDetailReferenceDirectionIsBuged())
                    {
                        //our referenceDirecton is from another plane, so it is calculated manually after regenerating the document.
                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        var rotationDir = insertInfo.FaceSearchingLine.Direction;
                        if (insertInfo.UseDetailPlaneForRotate())
                        {
                            //the rotation dir is on the LennghtAxis, we need ot recalculate to the XAxis
                            rotationDir = instance.HandOrientation.CrossProduct(instance.FacingOrientation);
                        }

                        // Rotates the hand orientation onto the reference direction. For example,
                        // a hand of (1,0,0), a reference of (0,1,0) and an axis of (0,0,1) give
                        // π/2, so the instance turns 90° about a vertical axis through its
                        // location point. Angles of 0 or 360 skip the rotation.
                        var angle = instance.HandOrientation.AngleOnPlaneTo(referenceDirecton, rotationDir);
                        if (!angle.Is0Or360Angle())
                        {
                            var axis = LineUtils.NewLineUnbound(instance.GetLocationPointPoint(), rotationDir);
                            instance.RotateElement(axis, angle);
                        }
                    }

                    //creat detail
                    insertion = insertInfo.Insertion.GetCopy() as PointDetailInsertion;
                    // A copy of the source insertion records the instance, host, face, searching
                    // line and how the location was derived. The original PointDetailInsertion is
                    // left as it was.
                    insertion.SetInsertedDetail(instance, elementHost, _rule, insertInfo.InsertLocation, insertInfo.InsertFace?.Face, insertInfo.FaceSearchingLine, locationDeterminedFromFaceSearchDirection: insertInfo.LocationDeterminedFromSearchDirection);
                }

                return insertion;
            }
            catch
            {
                if (instance != null && instance.IsValidObject)
                {
                    _doc.Delete(instance.Id);
                }
            }

            return null;
        }

        /// <summary>
        /// For a linked host, the face reference is converted into a link reference through the
        /// RevitLinkInstance before placement. If placement throws, the face is refreshed and
        /// placement is retried once with the face overload. A failed refresh or a failed retry
        /// returns null.
        /// </summary>
        protected virtual FamilyInstance InsertPointDetailCreateInstance(InsertInfo insertInfo, FamilySymbol familySymbol, ElementHost elementHost, XYZ refDirection)
        {
            FamilyInstance instance = null;

            try
            {
                if (elementHost.Element.LinkedInstance != null)
                {
                    Reference reference = insertInfo.InsertFace.Face.Reference.CreateLinkReference(elementHost.Element.LinkedInstance.RevitLinkInstance);
                    instance = DebugingHelper.CurrentDocument.Create.NewFamilyInstance(reference,
                        insertInfo.InsertLocation, refDirection, familySymbol);
                }
                else
                {
                    instance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face,
                        insertInfo.InsertLocation, refDirection, familySymbol);
                }
            }
            catch
            {
                if (insertInfo.RefreshFace())
                {
                    try
                    {
                        instance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face,
                            insertInfo.InsertLocation, refDirection, familySymbol);
                    }
                    catch
                    {
                        return instance;
                    }
                }

                return instance;
            }

            return instance;
        }

        /// <summary>
        /// Builds a cube around the location with a half-side of (ShortCurveTolerance + 1e-6) / 2;
        /// a tolerance of 0.004 would give ±0.0020005. Structural framing elements intersecting
        /// that cube are then checked for a location point within 0.0001 of the location.
        /// </summary>
        protected bool CheckIfModelAlreadyHasPointBasedDetailsInPoint(XYZ location, Document doc)
        {
            var tolerance = doc.Application.ShortCurveTolerance + 1e-6;
            tolerance = tolerance / 2;
            var depthFilter = new BoundingBoxIntersectsFilter(new Outline(
                location + new XYZ(-tolerance, -tolerance, -tolerance),
                location + new XYZ(tolerance, tolerance, tolerance)));
            return new FilteredElementCollector(doc).
            WherePasses(new ElementMulticategoryFilter(SelectCategoryExtensions.ToBuiltinCategories(SelectCategory.StructuralFraming))).WherePasses(depthFilter).Any(x => location.IsTwoPointsEqualByDoubleComparison(x.GetLocationPointPoint(), 0.0001));
        }

        /// <summary>
        /// Creation exceptions are discarded and the method returns null. On success the document
        /// is regenerated before the host is looked up at the line's start point and the insertion
        /// is recorded.
        /// </summary>
        protected LineDetailInsertion InsertLineDetail(FamilySymbol familySymbol, FaceAndTransfom insertFace, Line insertionLine,
            Line faceSearchingLine)
        {
            FamilyInstance instance = null;
            try
            {
                instance = _doc.Create.NewFamilyInstance(insertFace?.Face, insertionLine, familySymbol);
            }
            catch
            {
            }

            if (instance != null)
            {
                DocumentRefreshUtils.RegenerateDocument(_doc);
                var elementHost = GetElementHost(insertionLine.GetEndPoint(0));

                var lineInsertion = new LineDetailInsertion(insertionLine);
                lineInsertion.SetInsertedDetail(instance, elementHost, _rule, insertionLine, insertFace?.Face, faceSearchingLine);
                return lineInsertion;
            }

            return null;
        }
    }
}
