/*
 * Computes where smart details go on a host element, driven by an SDRule. Points are laid out
 * along a layout line using the X-axis settings, and that layout is repeated at positions along an
 * array line using the Y-axis settings. The connection-type settings decide whether points are
 * tied to, trimmed by, or filtered against connected and intersecting elements. GetLayoutPoints is
 * the central dispatcher, and most of its branches reach GetDetailLayouts/GetDetailArrays (line
 * plus settings to DetailsLayout) and GetArrayedLayouts/GetArrayedPoints (copying a layout across
 * array positions). Connection data comes from the injected IIntersectionsFinder and
 * IConnectionFinder, and face filtering casts short lines against host and neighbouring faces.
 * Some paths temporarily change _elementHostBase, _swapArrayToLayoutSettings and the rule's
 * LayoutDirection and ConnectionType, and the layout helpers read whatever values are current at
 * call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.InsertExtensions.Model;
using GarveDex.Revit.InsertExtensions.Insertion;
using GarveDex.Revit.InsertExtensions.Insertion.Inserters;
using GarveDex.Revit.InsertExtensions.Intersections;
using GarveDex.Revit.InsertExtensions.Intersections.Validators;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.InsertExtensions.Controllers;
using GarveDex.CollectionExtensions;
using GarveDex.Geometry;
using GarveDex.Utilities;
using GarveDex.Revit.InsertExtensions.Model.Connection;
using GarveDex.Revit.InsertExtensions.Common;
using GarveDex.Revit.InsertExtensions.Model.StructuralFraming;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.DataObjects;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.InsertExtensions.Common.ExtensionMethods;
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LayoutRule = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.LayoutRule;

namespace GarveDex.Revit.InsertExtensions.Model;

#region Namespaces

#endregion

#region Classes

/// <summary>
/// Each instance is bound to one rule, one host, one document and one pair of finders. Several
/// private paths alter the host, the swap flag or the rule's settings mid-call and restore them
/// when the path finishes, so an instance carries transient state during a computation.
/// </summary>
public class DetailsLayouter : IDetailsLayouter {
    #region Fields

    // ---------------------------
    // Fields
    // --------------------------- 

    private readonly SDRule _rule;

    /// <summary>
    /// Same object as _rule.XAxis, since ArrayLayoutEndConnectionPoints assigns LayoutDirection
    /// through this readonly field (so the type is a class). That temporary change is visible
    /// through the rule as well.
    /// </summary>
    private readonly XAxisSettings _layoutSettings;

    /// <summary>
    /// Normally controls the array axis; while _swapArrayToLayoutSettings is true, its Y values
    /// control the layout axis instead.
    /// </summary>
    private readonly YAxisSettings _arraySettings;

    /// <summary>
    /// Same object as _rule.ConnTypeSettings, so when ArrayedVirtualIntersectionStrFramingPoints
    /// sets ConnectionType to AsNone, this field reads AsNone until the value is restored.
    /// </summary>
    private readonly ConnTypeSettings _connectionSettings;

    /// <summary>
    /// Not readonly because the virtual framing path swaps in each intersected element's host.
    /// Gravity point, faces, side offsets and searching directions are all read from whatever host
    /// is current.
    /// </summary>
    private Base.ElementHostBase _elementHostBase;

    private readonly IIntersectionsFinder _intersectionsFinder;

    private readonly IConnectionFinder _connectionFinder;

    private readonly Document _doc;

    /// <summary>
    /// When every connection category is in this set, GetLayoutPoints has each layout point search
    /// for its own connected element rather than using plane intersections.
    /// </summary>
    private readonly HashSet<BuiltInCategory> _pointBasedCategories = new HashSet<BuiltInCategory> { BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs };

    /// <summary>
    /// Set to true only inside ArrayedVirtualIntersectionStrFramingPoints for horizontal
    /// orientation. While true, GetDetailLayouts, GetDetailArrays, GetArrayedLayouts and
    /// LayoutLines exchange the roles of the X and Y settings.
    /// </summary>
    private bool _swapArrayToLayoutSettings = false;
    #endregion

    #region Constructors

    // ---------------------------
    // Constructors
    // ---------------------------


    public DetailsLayouter(Base.ElementHost elementHost, SDRule rule, IIntersectionsFinder intersectionsFinder, IConnectionFinder connectionFinder)
    : this(elementHost, rule, elementHost.Element.CurrentProjectDocument, intersectionsFinder, connectionFinder) {
    }

    /// <summary>
    /// The settings fields are read from the rule once, here. Later edits made inside those objects
    /// are still seen through them, but replacing the rule's XAxis, YAxis or ConnTypeSettings with
    /// new objects is not.
    /// </summary>
    public DetailsLayouter(Base.ElementHostBase elementHostBase, SDRule rule, Document doc, IIntersectionsFinder intersectionsFinder, IConnectionFinder connectionFinder) {
        _elementHostBase = elementHostBase;
        _rule = rule;
        _layoutSettings = _rule.XAxis;
        _arraySettings = _rule.YAxis;
        _connectionSettings = _rule.ConnTypeSettings;
        _intersectionsFinder = intersectionsFinder;
        _connectionFinder = connectionFinder;
        _doc = doc;
    }

    #endregion

    #region Methods

    // ---------------------------
    // Methods
    // --------------------------- 




    // ARRAY LAYOUT connection points




    #region For QuickSearch ARRAY
    private IEnumerable<PointDetailInsertion> ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(Line layoutLine, Line arrayLine) {
        // ArrayLayoutPoints returns a materialised List, so the ConnectToElement and validator
        // assigned in the loop below are still on the points when the final Where runs.
        IEnumerable<PointDetailInsertion> allPoints = ArrayLayoutPoints(layoutLine, arrayLine);

        foreach (PointDetailInsertion layoutPoint in allPoints) {
            // The returned tuple carries the element (Item1), its transform (Item2) and a side
            // validator (Item3). Null means nothing connects at this location, and such a point is
            // dropped below.
            var connectToElement = _intersectionsFinder.FindConnection(layoutPoint.LayoutLocation);

            if (connectToElement != null) {
                layoutPoint.ConnectToElement = new ConnectionToElement(connectToElement.Item1, ElementConnectionType.Standard) { Transform = connectToElement.Item2 };

                layoutPoint.PlaceOnHostSideValidator = connectToElement.Item3;
            }
        }

        // Two filters apply: points without a connected element are removed, then
        // IsOnConnectionElement checks the rest against the host and settings. The length
        // direction passed is null when the host has no length curve.
        return allPoints.Where(p => p.ConnectToElement?.ConnectTo != null).Where(p => p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, _elementHostBase, _connectionSettings, _elementHostBase.LengthCurve?.Direction));
    }
    #endregion





    #region For COMPLEX STRUCTURES - ARRAYING BY CONNECTED HOST 
    /// <summary>
    /// Layout points after limiting by connected element Each Code path handles specific connection
    /// scenarios, layout and array direction combinations
    /// </summary>
    /// <param name="layoutLine"></param>
    /// <param name="arrayLine"></param>
    /// <returns></returns>
    private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPoints(Line layoutLine, Line arrayLine) {


        #region Determine ConnectionType with RuleType

        // Evaluated before the branches because order decides the path: a height rule with this
        // connection type goes to the side-rule branch, not the later height-only branch.
        bool isHeightValidRule = (_rule.ConnTypeSettings.ConnectionType == ConnectionType.CausesVipTrimmingLayoutAlongArrayAlongAnyElement && _rule.IsHeightRule());

        #endregion

        #region Switch Cases for each Conditions

        // End rules are tested first, so a rule that also reports side or height is handled as an
        // end rule.
        if (_rule.IsEndRule()) {
            return ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(layoutLine, arrayLine);

        }

        if (_rule.IsSideRule() || isHeightValidRule) {
            return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(layoutLine, arrayLine);
        }

        if (_rule.IsHeightRule()) {
            return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(layoutLine, arrayLine);
        }

        // Rules that are neither end, side nor height rules produce no points on this path.
        return new List<PointDetailInsertion>();
        #endregion
    }


    #region For Layout Line Limiting By Array line and isArrayLayoutRule


    /// <summary>
    /// Each element connected in the configured direction gets its own copy of the layout line, cut
    /// to that element's height zone. The full, untrimmed array line is then used to repeat the
    /// points.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(Line layoutLine, Line arrayLine) {

        var connectedElements = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);


        // A new limiter is built per call from the document and rule.
        LayoutAndArrayLinesLimiter limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);

        var limitedConnections = limiter.LimitLayoutToConnectedHeightZone(connectedElements, new LayoutAndArrayLines(layoutLine, arrayLine));


        return LayoutThenArray(arrayLine, limitedConnections);
    }
    #endregion

    /// <summary>
    /// Cuts the layout line to each connected element's width zone. The array line is reversed per
    /// connection so that arraying starts from that connected element.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(Line layoutLine, Line arrayLine) {

        var connectedElements = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);


        LayoutAndArrayLinesLimiter limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);

        var limitedConnections = limiter.LimitLayoutToConnectedWidthZone(connectedElements, new LayoutAndArrayLines(layoutLine, arrayLine));

        List<PointDetailInsertion> layoutedPoints = new List<PointDetailInsertion>();

        foreach (var item in limitedConnections) {
            // Computed once per connection and shared by every layout point of that connection.
            var reversedArrayLine = limiter.ReverseArrayLineToBeFromConnectedElement(arrayLine, item.Connection);

            foreach (var layoutPoint in LayoutPoints(item.Lines.LayoutLine, item.Connection)) {

                // Flag and rotation are set on the base point before it is handed to
                // GetArrayedPoints.
                layoutPoint.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

                layoutPoint.Rotation = _rule.XAxis.StartLayoutRotate;

                // Only the arrayed copies are collected; the base layout point itself is not added
                // to the result.
                layoutedPoints.AddRange(GetArrayedPoints(layoutPoint, item.Lines.LayoutLine, reversedArrayLine));
            }

        }

        return layoutedPoints;
    }

    /// <summary>
    /// Shared tail of the height-limited path. Points come from the per-connection LayoutPoints
    /// overload, which recentres each limited line on the connection point before laying it out.
    /// </summary>
    private IEnumerable<PointDetailInsertion> LayoutThenArray(Line arrayLine, List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine) {


        List<PointDetailInsertion> layoutedPoints = new List<PointDetailInsertion>();

        foreach (var item in connectionsWithLimitedLayoutLine) {

            foreach (var layoutPoint in LayoutPoints(item.Lines.LayoutLine, item.Connection)) {

                layoutPoint.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

                layoutPoint.Rotation = _rule.XAxis.StartLayoutRotate;

                layoutedPoints.AddRange(GetArrayedPoints(layoutPoint, item.Lines.LayoutLine, arrayLine));



            }

        }

        return layoutedPoints;
    }









    #region For Array Line Limiting By Layout Line and isLayoutRule


    /// <summary>
    /// Limits the layout line to each connection's width zone and the array line to the same
    /// connection's height zone. A connection whose array line cannot be limited (null) contributes
    /// no points.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(Line layoutLine, Line arrayLine) {


        var connectedElements = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);


        LayoutAndArrayLinesLimiter limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);

        var limitedLayoutLine = limiter.LimitLayoutToConnectedWidthZone(connectedElements, new LayoutAndArrayLines(layoutLine, arrayLine));

        List<PointDetailInsertion> layoutedPoints = new List<PointDetailInsertion>();

        foreach (var item in limitedLayoutLine) {

            var limitedArrayLine = limiter.LimitArrayLineToConnectedHeightZone(arrayLine, item.Connection);

            if (limitedArrayLine != null) {
                foreach (var layoutPoint in LayoutPoints(item.Lines.LayoutLine, item.Connection)) {

                    layoutPoint.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

                    layoutPoint.Rotation = _rule.XAxis.StartLayoutRotate;

                    layoutedPoints.AddRange(GetArrayedPoints(layoutPoint, item.Lines.LayoutLine, limitedArrayLine));





                }
            }
        }
        return layoutedPoints;
    }

    #endregion

    #endregion










    /// <summary>
    /// starts from baseLayoutLine - creates parallel layouts by arrayLine
    /// </summary>
    /// <param name="layoutLine"></param>
    /// <param name="arrayLine"></param>
    /// <returns></returns>
    public IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine) {
        // Public entry point: GetLayoutPoints chooses the strategy, then any valid connection type
        // additionally trims points near the layout line's ends.
        IEnumerable<PointDetailInsertion> layoutedPoints = GetLayoutPoints(layoutLine, arrayLine);

        if (_connectionSettings.ConnectionType.IsValidConnection()) {

            // The limits are measured from the two endpoints of the untrimmed layout line along
            // its direction, using the start and end offset limits from the connection settings.
            StartEndPointLimitController controller = new StartEndPointLimitController(layoutLine.GetEndPoint(0), layoutLine.GetEndPoint(1), layoutLine.Direction, _connectionSettings.StartOffsetLimit, _connectionSettings.EndOffsetLimit);

            layoutedPoints = controller.ControllStartEndPointsPositionByLimit(layoutedPoints);

        }

        return layoutedPoints;

    }





    /// <summary>
    /// starts from baseLayoutLine - creates parallel layouts by arrayLine
    /// </summary>
    /// <param name="layoutLine"></param>
    /// <param name="arrayLine"></param>
    /// <returns></returns>
    public IEnumerable<PointDetailInsertion> GetLayoutPoints(Line layoutLine, Line arrayLine) {

        // Without a valid connection type the result is a plain grid: the layout line is repeated
        // along the array line and points are laid out on each copy.
        if (!_connectionSettings.ConnectionType.IsValidConnection()) {
            return ArrayLayoutPoints(layoutLine, arrayLine);
        }

        // Parallel connections are tested before direction-based ones, so a Parallel type never
        // reaches the end or connection branches.
        if (_connectionSettings.ConnectionType == ConnectionType.Parallel) {

            return ArrayLayoutPointsWhereHasParallelConnected(layoutLine, arrayLine);
        }


        // End-connection directions take precedence over general connection directions. Both
        // branches need at least one connection category.
        if (_connectionSettings.ConnectionDirection.IsEndConnection() && _connectionSettings.Categories.Any()) {
            return ArrayLayoutEndConnectionPoints(layoutLine, arrayLine);
        }

        if (_connectionSettings.ConnectionDirection.IsConnection() && _connectionSettings.Categories.Any()) {
            return ArrayLayoutConnectionPoints(layoutLine, arrayLine);
        }

        // Square and Circle types never enter this block, so unless an earlier branch handled them
        // they end in the empty list at the bottom.
        if (_connectionSettings.ConnectionType.IsValidConnection() && _connectionSettings.ConnectionType != ConnectionType.Square && _connectionSettings.ConnectionType != ConnectionType.Circle && _connectionSettings.Categories.Any()) {

            if (_connectionSettings.ConnectionType == ConnectionType.AroundIntersectionElements) {
                return ArrayLayoutWithArroundIntersections(layoutLine, arrayLine);
            }

            // Per-point connection search is used when all categories are floors or roofs, or when
            // the connection type is not intersection-based.
            if (_connectionSettings.Categories.All(c => _pointBasedCategories.Contains(c)) || _connectionSettings.ConnectionType.IsNonIntersectionConnectionType()) {
                return ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(layoutLine, arrayLine);
            }



            IEnumerable<PointDetailInsertion> layoutedPoints = null;

            if (!_connectionSettings.Categories.All(x => x == BuiltInCategory.OST_Parts)) {
                // The virtual framing path needs all of these: categories not all Parts,
                // structural framing as the first category, a virtual intersection type, and a
                // rule that is not a real-intersection rule.
                if (BuiltInCategory.OST_StructuralFraming.Equals(_connectionSettings.Categories.FirstOrDefault()) && _connectionSettings.ConnectionType.IsVirtualIntersectionType() && !_rule.IsRealIntersection()) {
                    // Uses the host's length curve as the main line instead of the layoutLine
                    // argument; the plain intersection path below does the same.
                    layoutedPoints = ArrayedVirtualIntersectionStrFramingPoints(_elementHostBase.LengthCurve, arrayLine).ToList();

                    return layoutedPoints.Where(p => {
                        // The searching vector is recomputed per point from the host that
                        // ArrayedVirtualIntersectionStrFramingPoints restored on return.
                        XYZ searchingVector = _elementHostBase.GetFaceSearchingDirection(_connectionSettings.ConnectionDirection);

                        return p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, searchingVector, _connectionSettings, _elementHostBase.LengthCurve?.Direction);
                    }).ToList();
                }
            }

            layoutedPoints = ArrayedIntersectionPoints(_elementHostBase.LengthCurve, arrayLine).ToList();

            return layoutedPoints;
        }

        return new List<PointDetailInsertion>();
    }









    /// <summary>
    /// starts from layout line - creates parallel layouts by arrayLine
    /// </summary>
    /// <param name="layoutLine"></param>
    /// <param name="arrayLine"></param>
    /// <returns></returns>
    public IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine) {


        // Arraying happens only when an array line exists and DoubleUtilities.IsDoublesEqual does
        // not flag its length; otherwise only the layout line itself is used.
        if (arrayLine != null && !DoubleUtilities.IsDoublesEqual(arrayLine.ApproximateLength)) {
            // When the X axis is rotated by 90 degrees, the two lines exchange roles: the array
            // line is laid out and the layout line supplies the array positions.
            if (_layoutSettings.IsRotated90Degrees) {
                return ArrayLayoutLines(arrayLine, layoutLine);
            }

            return ArrayLayoutLines(layoutLine, arrayLine);
        }


        return LayoutLines(layoutLine);

    }



    /// <summary>
    /// The direction follows the swap flag, so during the horizontal virtual framing path the Y
    /// layout direction is used.
    /// </summary>
    public IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine) {
        if (_swapArrayToLayoutSettings) {
            return GetDetailLayouts(layoutLine, _arraySettings.YLayoutDirection);
        }

        return GetDetailLayouts(layoutLine, _layoutSettings.LayoutDirection);
    }



    public IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine,

    Line arrayLine, Location searchingDirection) {

        // Repeats the location line along the array line first; each copy is then projected onto
        // host faces once per searching vector.
        var layouts = GetArrayedLayouts(locationLine, arrayLine);




        // For CenterAllSides and AboveAndBelow, index i of this list is paired with entry i of the
        // two-entry Location list below, so the order returned by GetFaceSearchingDirections
        // determines which face label each point gets.
        List<XYZ> searchingVectorsToLayout = _elementHostBase.GetFaceSearchingDirections(searchingDirection, _rule).ToList();
        List<Location> searchingDirections = null;
        if (searchingDirection == Location.CenterAllSides) {
            searchingDirections = new List<Location> { Location.RightFace, Location.LeftFace };
        }
        if (searchingDirection == Location.AboveAndBelow) {
            searchingDirections = new List<Location> { Location.AboveFace, Location.BelowFace };
        }

        var allhostFaces = _elementHostBase.AllFaces;

        List<PointDetailInsertion> layoutedPoints = new List<PointDetailInsertion>();

        foreach (var layout in layouts) {

            for (int i = 0; i < searchingVectorsToLayout.Count; i++) {

                XYZ svl = searchingVectorsToLayout[i];

                // Projects the layout copy onto planes through each host face origin, keeping
                // projections on the allowed side that fall inside a face.
                var linesOnFaces = GetLinesOnAboveFaces(allhostFaces, layout, svl);

                // LineUtils.GetFarestLine picks one projected line, given the unprojected layout
                // copy, as the line points are laid out on.
                Line layoutOnFace = LineUtils.GetFarestLine(layout, linesOnFaces);



                if (searchingDirections != null) {
                    // Overwrites the parameter itself, so the label passed to GetPointsOnFace and
                    // stamped on the points is the per-vector face rather than the combined
                    // direction.
                    searchingDirection = searchingDirections[i];
                }

                var layoutsOnFace = GetPointsOnFace(layoutOnFace, _rule.ConnTypeSettings.ConnectionDirection, searchingDirection);

                layoutsOnFace.ForEachExt(x => x.SearchingDirection = searchingDirection);

                layoutedPoints.AddRange(layoutsOnFace);

            }




        }

        return layoutedPoints;

    }

    #endregion











    #region Arrayed points



    /// <summary>
    /// Returns the List built by LayoutPoints(IEnumerable&lt;Line&gt;), which callers rely on when
    /// they mutate the points afterwards.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutPoints(Line layoutLine, Line arrayLine) {
        var arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);

        return LayoutPoints(arrayedLayouts);

    }

    /// <summary>
    /// Array positions are computed once and reused for every end connection; only the layout
    /// direction changes between connections.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutEndConnectionPoints(Line layoutLine, Line arrayLine) {

        var arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);

        IEnumerable<EndConnectionData> endConnectionLayouts = GetConnectionEndLayouts(_layoutSettings, _connectionSettings);


        // Any-end centring keeps only the first end connection returned by the finder.
        if (_connectionSettings.ConnectionDirection == ConnectionDirection.CenterOfAnyEndConnection) {
            endConnectionLayouts = endConnectionLayouts?.Take(1);
        }


        // Null means GetConnectionEndLayouts' conditions did not hold, and no points are produced.
        if (endConnectionLayouts == null) {
            return Enumerable.Empty<PointDetailInsertion>();
        }


        List<PointDetailInsertion> layoutetdPoints = new List<PointDetailInsertion>();

        foreach (EndConnectionData connection in endConnectionLayouts) {

            // For end-point rules with a fixed layout direction, the connection's own end is
            // replaced by that direction before it steers the layout.
            if (_rule.IsEndPointRule() && _layoutSettings.LayoutDirection != LayoutDirection.CenterAllSides) {
                connection.ConnectionEnd = _layoutSettings.LayoutDirection;
            }

            var layoutDir = _layoutSettings.LayoutDirection;

            // Temporarily steers GetDetailLayouts(Line), which reads
            // _layoutSettings.LayoutDirection, so each connection's points start at that
            // connection's end. The original value is restored after the inner loop.
            _layoutSettings.LayoutDirection = connection.ConnectionEnd.Value;

            foreach (var point in LayoutPoints(arrayedLayouts)) {

                point.Rotation = _rule.XAxis.StartLayoutRotate;

                point.DefaultSearchingDirection = connection.SearchingDirection;

                point.DefaultSearchingDistance = _elementHostBase.FaceSearchingDistance;

                point.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

                // An id of -1 means the end has no connected element, and ConnectToElement stays
                // unset.
                if (connection.ConnectToElementId != -1) {
                    point.ConnectToElement = new ConnectionToElement(_doc.GetElement(ElementIdWrapper.Create(connection.ConnectToElementId)), ElementConnectionType.ByHost);
                }


                // Marked as a butt join and carries the connected end index and direction supplied
                // by the end-connection data.
                point.HostConnectionEndData = new DetailsHostEndPointConnectionData {
                    ConnectedEndIndex = connection.ConnectedEndIndex,

                    IsButtJoin = true,

                    DirectionFromIntersectionToConnectedElement = connection.DirectionFromIntersectionToConnectedElement
                };



                layoutetdPoints.Add(point);


            }

            _layoutSettings.LayoutDirection = layoutDir;

        }

        return layoutetdPoints;

    }



    private IEnumerable<PointDetailInsertion> ArrayLayoutPointsOnPerimeter() {

        // Requires the host to implement IPerimeterMeasurable; the direct cast throws
        // InvalidCastException otherwise.
        var perLines = ((IPerimeterMeasurable)_elementHostBase).GetPerimeterLines();

        // Each perimeter line gets an array line: the host's height curve shifted by the offset
        // from the host centre to that perimeter line's centre.
        IEnumerable<Line> perArrayLines = perLines.Select(l => LineUtils.MoveLine(_elementHostBase.HeightCurve, l.GetCenter() - _elementHostBase.Center));

        // Zip and Select are deferred, so ArrayLayoutPoints and the searching-direction assignment
        // run again on each enumeration of the result.
        var zipedPer = perLines.Zip(perArrayLines, (l, a) => (layout: l, array: a, points: ArrayLayoutPoints(l, a)));

        var points = zipedPer.Select(a => {
            // The searching direction is the cross product of layout and array directions,
            // perpendicular to both.
            a.points.ForEachExt(p => p.DefaultSearchingDirection = a.layout.Direction.CrossProduct(a.array.Direction));


            return a.points;
        }).SelectMany(ps => ps.Select(p => p));


        return points;











    }

    private IEnumerable<Line> ArrayLayoutLines(Line layoutLine, Line arrayLine) {
        var arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);

        return LayoutLines(arrayedLayouts);

    }


    /// <summary>
    /// Concatenates the points of every layout line into one materialised List.
    /// </summary>
    private IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<Line> layoutLines) {
        List<PointDetailInsertion> layoutedPoints = new List<PointDetailInsertion>();

        foreach (var item in layoutLines) {
            var items = LayoutPoints(item);

            layoutedPoints.AddRange(items);

        }

        return layoutedPoints;
    }

    /// <summary>
    /// Deferred: nothing is laid out until the caller enumerates. Points are produced per
    /// connection in the given order.
    /// </summary>
    private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine,


     IEnumerable<ConnectionData> locations) {


        foreach (var item in locations) {
            foreach (var point in LayoutPoints(layoutLine, item)) {
                yield return point;

            }
        }
    }





    private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, ConnectionData connection) {


        XYZ layoutLineCenter = LineUtils.GetCenter(layoutLine);


        // Moves the layout line so its centre lands on the connection point. Example: a line from
        // (0,0,0) to (4,0,0) with connection point (10,5,0) becomes (8,5,0) to (12,5,0).
        Line movedConnectionLayoutLine = LineUtils.MoveLine(layoutLine, connection.Point - layoutLineCenter);

        foreach (var point in LayoutPoints(movedConnectionLayoutLine)) {
            // Deferred iterator: the document lookup and connection fields are applied as each
            // point is enumerated, with a ByHost connection to the connection's element.
            point.ConnectToElement = new ConnectionToElement(_doc.GetElement(ElementIdWrapper.Create(connection.ConnectToElementId)), ElementConnectionType.ByHost);

            point.SearchingDirection = connection.ConnectionDirection;

            point.ConnectedElementDirectionFromConnection = connection.ConnectedElementDirectionFromConnection;

            // Copies the connection's end indices, direction and type so later insertion can tell
            // which ends of host and connected element meet.
            point.HostConnectionEndData = new DetailsHostEndPointConnectionData {
                ConnectedEndIndex = connection.ConnectedEndIndex,

                ConnectedEndIndexForWritingStartEnd = connection.ConnectedEndIndexForWritingStartEnd,

                OtherConnectedElementEndIndex = connection.OtherConnectedElementEndIndex,

                DirectionFromIntersectionToConnectedElement = connection.DirectionFromIntersectionToConnectedElementByMainElementVectors,

                ConnectionType = connection.ConnectionType

            };



            yield return point;


        }

    }

    /// <summary>
    /// Line counterpart of LayoutPoints(IEnumerable&lt;Line&gt;), collected into one List.
    /// </summary>
    private IEnumerable<Line> LayoutLines(IEnumerable<Line> layoutLines) {
        List<Line> layoutedLines = new List<Line>();

        foreach (var item in layoutLines) {
            var lines = LayoutLines(item);

            layoutedLines.AddRange(lines);
        }

        return layoutedLines;
    }




    private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine) {

        // The static DetailsLayout.LayoutPoints turns the layouts from GetDetailLayouts(Line) into
        // points.
        return DetailsLayout.LayoutPoints(GetDetailLayouts(layoutLine));
    }



    private IEnumerable<PointDetailInsertion> LayoutPointForCurve(Curve layoutCurve) {

        return Enumerable.Empty<PointDetailInsertion>();
    }





    private IEnumerable<Line> LayoutLines(Line layoutLine) {
        if (_swapArrayToLayoutSettings) {
            // Both branches pass the reversed layout direction to DetailsLayout.LayoutLines; only
            // the axis settings chosen differ.
            return DetailsLayout.LayoutLines(GetDetailLayouts(layoutLine, _rule.YAxis.YLayoutDirection), -layoutLine.Direction);

        }


        return DetailsLayout.LayoutLines(GetDetailLayouts(layoutLine, _rule.XAxis.LayoutDirection), -layoutLine.Direction);
    }


    #endregion


    #region Layout settings 




    /// <summary>
    /// Builds the DetailsLayout objects for one line: start point, direction, count, spacing, side
    /// offset, start/end offset and rotation. Each value is taken from the X or Y settings
    /// according to the swap flag, and the chosen LayoutDirection decides how the start point is
    /// found.
    /// </summary>
    private IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine, LayoutDirection layoutDirection) {
        XYZ startLayoutPoint = null, layoutDir = null;

        double offset = 0;

        // Defaults for spacing, count and side offset; individual cases below may recompute
        // spacing or count.
        double layoutSpacing = _swapArrayToLayoutSettings ? _arraySettings.YFixedMaximalDistance : _layoutSettings.FixedMaximalDistance;
        int layoutTotalNumber = _swapArrayToLayoutSettings ? _arraySettings.YFixedNumberInteger : _layoutSettings.FixedNumberInteger; ;

        double sideOffset = _swapArrayToLayoutSettings ? _arraySettings.YSideOffset : _layoutSettings.SideOffset;

        double rotation = 0;


        List<DetailsLayout> layouts = new List<DetailsLayout>();
        try {
            switch (layoutDirection) {

            case LayoutDirection.CenterAtGravityPoint:
                DetailsLayoutPrecisionManager precisionManager = new DetailsLayoutPrecisionManager(_swapArrayToLayoutSettings ? _arraySettings.LayoutPrecision : _layoutSettings.LayoutPrecision);

                // Relative spacing is a fraction of this line's length. Example: 0.25 on an 8-unit
                // line gives spacing 2 before the precision manager rounds it; the side offset is
                // rounded the same way.
                if ((_swapArrayToLayoutSettings ? _arraySettings.YLayoutRule : _layoutSettings.LayoutRule) == LayoutRule.ByRelativeToLength) {
                    layoutSpacing = (_swapArrayToLayoutSettings ? _arraySettings.RelativeToLength : _layoutSettings.RelativeToLength) * layoutLine.ApproximateLength;



                    layoutSpacing = precisionManager.Apply(layoutSpacing);

                    sideOffset = precisionManager.Apply(sideOffset);
                }


                layoutDir = layoutLine.Direction;
                // Rotation always comes from the X settings, even when the swap flag is on.
                rotation = _layoutSettings.StartLayoutRotate;

                // Starts from the gravity point projected onto the line and steps back (count / 2)
                // spacings, using integer division. Example: count 3, spacing 2 gives center − 2;
                // count 4 gives center − 4 before the correction below.
                startLayoutPoint = layoutLine.Project(_elementHostBase.GetGravityPoint()).XYZPoint
                    - ((layoutTotalNumber / 2) * layoutSpacing * layoutDir);


                // For even counts, half a spacing is added back. Count 4, spacing 2: center − 4 +
                // 1 = center − 3, giving points at −3, −1, 1, 3 when stepped by 2. Odd counts get
                // no correction.
                startLayoutPoint += ((1 - (layoutTotalNumber % 2)) * 0.5) * layoutSpacing * layoutDir;
                break;
            case LayoutDirection.CenterAtCenterOfLine:
            case LayoutDirection.StartAtLeftCornerOfLine:
            case LayoutDirection.StartAtRightCornerOfLine:
                layoutDir = layoutLine.Direction;
                rotation = _layoutSettings.StartLayoutRotate;

                // All three cases share this centring on the line midpoint; the corner variants
                // are not distinguished here.
                startLayoutPoint = LineUtils.GetCenter(layoutLine)
                   - ((layoutTotalNumber / 2) * layoutSpacing * layoutDir);

                if (_rule.IsLineBasedRule()) {
                    // Line-based rules always step back a further half spacing instead of the
                    // parity correction. Example: count 3, spacing 2 gives center − 2 − 1 = center
                    // − 3.
                    startLayoutPoint -= (0.5 * layoutSpacing * layoutDir);
                }
                else {
                    startLayoutPoint += ((1 - (layoutTotalNumber % 2)) * 0.5) * layoutSpacing * layoutDir;
                }



                break;
            case LayoutDirection.StartAtStartPoint:
                layoutDir = layoutLine.Direction;

                rotation = _layoutSettings.StartLayoutRotate;

                startLayoutPoint = layoutLine.GetEndPoint(0);

                // The offset is handed to DetailsLayout along with the start point; the start
                // point itself stays at endpoint 0.
                offset = _swapArrayToLayoutSettings ? _arraySettings.GetStartYOffsetDistance(layoutLine) : _layoutSettings.GetStartOffsetDistance(layoutLine);

                if ((_swapArrayToLayoutSettings ? _arraySettings.YLayoutRule : _layoutSettings.LayoutRule) == LayoutRule.ByTotalNumber_and_maxDist) {
                    // The count is recomputed from the length remaining after the offset. Example:
                    // length 10, offset 1, spacing 2 gives floor(9 / 2) + 1 = 5 points.
                    layoutTotalNumber = (int)Math.Floor((layoutLine.GetEndPoint(0) + layoutLine.Direction * offset).DistanceTo(layoutLine.GetEndPoint(1)) / layoutSpacing) + 1;
                }


                break;
            case LayoutDirection.StartAtEndPoint:
                // Mirror of the start-point case: runs backwards from endpoint 1 and uses the end
                // rotation.
                layoutDir = -layoutLine.Direction;

                rotation = _layoutSettings.EndLayoutRotate;

                startLayoutPoint = layoutLine.GetEndPoint(1);

                offset = _swapArrayToLayoutSettings ? _arraySettings.GetEndYOffsetDistance(layoutLine) : _layoutSettings.GetEndOffsetDistance(layoutLine);

                if ((_swapArrayToLayoutSettings ? _arraySettings.YLayoutRule : _layoutSettings.LayoutRule) == LayoutRule.ByTotalNumber_and_maxDist) {
                    // Same count rule measured from the offset end point back to endpoint 0.
                    layoutTotalNumber = (int)Math.Floor((layoutLine.GetEndPoint(1) - layoutLine.Direction * offset).DistanceTo(layoutLine.GetEndPoint(0)) / layoutSpacing) + 1;
                }


                break;

            case LayoutDirection.SpecialyStartAndCustomEnd:
                double startOffsetDistance = _swapArrayToLayoutSettings ? _arraySettings.GetStartYOffsetDistance(layoutLine) : _layoutSettings.GetStartOffsetDistance(layoutLine);

                double endOffsetDistance = _swapArrayToLayoutSettings ? _arraySettings.GetEndYOffsetDistance(layoutLine) : _layoutSettings.GetEndOffsetDistance(layoutLine);


                // Start-and-end layouts are built by GetStartEndDetailLayout and returned
                // immediately, skipping the single layout added after the switch.
                var startEndLayouts = GetStartEndDetailLayout(_swapArrayToLayoutSettings ? _arraySettings.YLayoutRule : _layoutSettings.LayoutRule, layoutLine, null, layoutTotalNumber, layoutSpacing, sideOffset, startOffsetDistance, endOffsetDistance, true);




                layouts.AddRange(startEndLayouts);

                return layouts;

            default:
                break;
            }



            // One layout for all the single-start cases, built from the values chosen above.
            layouts.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startLayoutPoint, layoutDir, layoutTotalNumber, layoutSpacing, sideOffset, offset, rotation));


        } catch {
        }

        // Any exception thrown inside the try is swallowed, and the method returns whatever
        // layouts were added before it, usually none.
        return layouts;

    }



    private IEnumerable<DetailsLayoutOnCurve> GetDetailLayoutsForCurve(Curve layoutCurve, LayoutDirection layoutDirection) {


        return Enumerable.Empty<DetailsLayoutOnCurve>();
    }





    /// <summary>
    /// Array-axis counterpart of GetDetailLayouts. It places positions along the array line and
    /// returns DetailsLayout objects whose points become the offsets of each layout copy.
    /// </summary>
    private IEnumerable<DetailsLayout> GetDetailArrays(Line arrayLine, Line layoutLine, LayoutDirection arrayDirection) {
        XYZ startLayoutPoint = null, layoutDir = null;

        double offset = 0;

        // With the swap flag on, the X settings give the array spacing and count.
        double layoutSpacing = _swapArrayToLayoutSettings ? _layoutSettings.FixedMaximalDistance : _arraySettings.YFixedMaximalDistance;
        int layoutTotalNumber = _swapArrayToLayoutSettings ? _layoutSettings.FixedNumberInteger : _arraySettings.YFixedNumberInteger;


        // The side offset comes from the host's GetOldSideOffset, keyed on the X-axis location,
        // not from the settings value directly.
        double sideOffset = _elementHostBase.GetOldSideOffset(_rule.XAxis.Location, (_swapArrayToLayoutSettings ? _rule.XAxis.SideOffset : _rule.YAxis.YSideOffset));


        var precisionManager = new DetailsLayoutPrecisionManager(_swapArrayToLayoutSettings ? _layoutSettings.LayoutPrecision : _arraySettings.LayoutPrecision);

        List<DetailsLayout> layouts = new List<DetailsLayout>();
        try {
            switch (arrayDirection) {

            case LayoutDirection.CenterAtGravityPoint:


                if ((_swapArrayToLayoutSettings ? _layoutSettings.LayoutRule : _arraySettings.YLayoutRule) == LayoutRule.ByRelativeToLength) {
                    layoutSpacing = (_swapArrayToLayoutSettings ? _layoutSettings.RelativeToLength : _arraySettings.RelativeToLength) * arrayLine.ApproximateLength;

                    layoutSpacing = precisionManager.Apply(layoutSpacing);

                    sideOffset = precisionManager.Apply(sideOffset);


                }


                layoutDir = arrayLine.Direction;

                // Uses the gravity point itself, not a projection onto the array line, then
                // applies the same (count / 2) step-back and even-count half-spacing correction as
                // GetDetailLayouts.
                startLayoutPoint = _elementHostBase.GetGravityPoint() - ((layoutTotalNumber / 2) * layoutSpacing * layoutDir);


                startLayoutPoint += ((1 - (layoutTotalNumber % 2)) * 0.5) * layoutSpacing * layoutDir;
                break;
            case LayoutDirection.CenterAtCenterOfLine:
            case LayoutDirection.StartAtLeftCornerOfLine:
                layoutDir = arrayLine.Direction;

                // Centred on the layout line's midpoint; GetArrayedLayouts has already moved the
                // array line so its midpoint coincides with it.
                startLayoutPoint = LineUtils.GetCenter(layoutLine)
                   - ((layoutTotalNumber / 2) * layoutSpacing * layoutDir);
                startLayoutPoint += ((1 - (layoutTotalNumber % 2)) * 0.5) * layoutSpacing * layoutDir;

                break;
            case LayoutDirection.StartAtStartPoint:
                layoutDir = arrayLine.Direction;

                startLayoutPoint = arrayLine.GetEndPoint(0);

                // The offset is passed on to DetailsLayout; the start point stays at the array
                // line's endpoint 0.
                offset = _swapArrayToLayoutSettings ? _layoutSettings.GetStartOffsetDistance(arrayLine) : _arraySettings.GetStartYOffsetDistance(arrayLine);

                break;
            case LayoutDirection.StartAtEndPoint:
                layoutDir = -arrayLine.Direction;

                startLayoutPoint = arrayLine.GetEndPoint(1);

                offset = _swapArrayToLayoutSettings ? _layoutSettings.GetEndOffsetDistance(arrayLine) : _arraySettings.GetEndYOffsetDistance(arrayLine);


                break;

            case LayoutDirection.SpecialyStartAndCustomEnd:
                LayoutRule layoutRule = _swapArrayToLayoutSettings ? _layoutSettings.LayoutRule : _arraySettings.YLayoutRule;

                // The array line is passed in the layout-line slot and the swap flag acts as
                // isLayout, so GetStartEndDetailLayout calls back into GetDetailArrays unless the
                // axes are swapped.
                var startEndLayouts = GetStartEndDetailLayout(layoutRule, arrayLine, layoutLine, layoutTotalNumber, layoutSpacing, sideOffset, _swapArrayToLayoutSettings ? _layoutSettings.GetStartOffsetDistance(arrayLine) : _arraySettings.GetStartYOffsetDistance(arrayLine), _swapArrayToLayoutSettings ? _layoutSettings.GetEndOffsetDistance(arrayLine) : _arraySettings.GetEndYOffsetDistance(arrayLine), _swapArrayToLayoutSettings);

                layouts.AddRange(startEndLayouts);

                return layouts;

            default:
                break;
            }


            // No rotation is passed here, unlike the layout case.
            layouts.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startLayoutPoint, layoutDir, layoutTotalNumber, layoutSpacing, sideOffset, offset));


        } catch {
        }

        return layouts;

    }


    /// <summary>
    /// Trims the line by the start and end offsets, then sizes one layout over the trimmed length
    /// according to the rule. For ByTotalNumber_and_Side it instead combines two one-sided layouts
    /// built on the untrimmed line.
    /// </summary>
    private IEnumerable<DetailsLayout> GetStartEndDetailLayout(
        LayoutRule layoutRule,
        Line layoutLine,
        Line arrayLine,
        int total,
        double spacing,
        double layoutMove,
        double startOffset,
        double endOffset,
        bool isLayout) {


        XYZ newStart = layoutLine.GetEndPoint(0) + (layoutLine.Direction * startOffset);

        XYZ newEnd = layoutLine.GetEndPoint(1) - (layoutLine.Direction * endOffset);


        Line movedLine;

        // When the offsets meet at one point, a 0.02-long line centred there is used, so a bound
        // line can still be built.
        if (newStart.IsAlmostEqualTo(newEnd)) {
            movedLine = Line.CreateBound(newStart - layoutLine.Direction * 0.01, newEnd + layoutLine.Direction * 0.01);
        }
        else {
            movedLine = Line.CreateBound(newStart, newEnd);
        }



        List<DetailsLayout> layouts = new List<DetailsLayout>();

        switch (layoutRule) {

        case LayoutRule.ByTotalNumber_and_fixedMaxDist:

            // The count is fixed and spacing spreads the points over the trimmed length. Example:
            // length 9, total 4 gives spacing 3; a total of 0 or 1 uses the full length.
            double fixedDistance = total <= 1 ? movedLine.Length : (movedLine.Length / (total - 1));

            DetailsLayout layout = new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, newStart, newEnd, total, fixedDistance, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate);

            layouts.Add(layout);

            break;

        case LayoutRule.ByTotalNumber_and_Side:

            if (isLayout) {
                // Two independent layouts, one from each end, each computing its own offset and
                // count from the untrimmed line.
                layouts.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.StartAtStartPoint));

                layouts.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.StartAtEndPoint));
            }
            else {
                layouts.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.StartAtStartPoint));

                layouts.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.StartAtEndPoint));
            }



            break;

        case LayoutRule.ByDistance_and_Number:

            // Spacing is a maximum; the count is rounded up and spacing shrunk to fit. Example:
            // length 10, spacing 3 gives 4 intervals of 2.5 and 5 points.
            int newTotalByNumber = (int)Math.Ceiling(movedLine.Length / spacing);

            double newSpacingByNumber = movedLine.Length / newTotalByNumber;


            layouts.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, newStart, newEnd, newTotalByNumber + 1, newSpacingByNumber, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));

            break;
        case LayoutRule.ByTotalNumber_and_maxDist:

            // Spacing is kept and only whole steps fit. Example: length 10, spacing 3 gives
            // floor(3.33) + 1 = 4 points, leaving 1 unit unused at the end.
            int newTotalByDist = (int)Math.Floor(movedLine.Length / spacing) + 1;


            layouts.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, newStart, newEnd, newTotalByDist, spacing, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));

            break;


        default:
            break;
        }


        return layouts;

    }
    #endregion


    #region Arrayed Layouts



    #region Layouts











    #region Arrless

    /// <summary>
    /// Returns one copy of the layout line per array position. Array positions are computed on an
    /// array line centred on the layout line's midpoint, and each copy is shifted by that
    /// position's signed distance along the array direction.
    /// </summary>
    private IEnumerable<Line> GetArrayedLayouts(Line layoutLine, Line arrayLine) {


        XYZ layoutLinePoint = LineUtils.GetCenter(layoutLine);

        XYZ arrayLinePoint = LineUtils.GetCenter(arrayLine);

        XYZ moveVector = layoutLinePoint - arrayLinePoint;

        // Centring the array line here is what makes centre-based array directions place copies
        // symmetrically about the layout line.
        Line movedArrayLine = LineUtils.MoveLine(arrayLine, moveVector);


        LayoutDirection arrayDirection = _swapArrayToLayoutSettings ? _layoutSettings.LayoutDirection : _arraySettings.YLayoutDirection;

        // With the swap flag on, the X layout direction decides how array positions are placed.
        var layoutPoints = DetailsLayout.LayoutPoints(GetDetailArrays(movedArrayLine, layoutLine, arrayDirection).ToList());


        List<Line> arrayedLines = new List<Line>();


        foreach (var point in layoutPoints) {
            // Signed distance from the layout midpoint to the array position along the array
            // direction. Example: positions at −1 and +1 produce two copies shifted one unit each
            // way.
            var pointDistance = PointUtils.GetDistanceInVerctorWithSign(layoutLinePoint, point.LayoutLocation, arrayLine.Direction);

            Line pointLine = LineUtils.MoveLine(layoutLine, pointDistance * arrayLine.Direction);

            arrayedLines.Add(pointLine);

        }



        return arrayedLines;
    }





    private IEnumerable<PointDetailInsertion> GetArrayedPoints(PointDetailInsertion layoutedPoint, Line locationLine, Line arrayLine) {


        return GetArrayedPoints(new List<PointDetailInsertion> { layoutedPoint }, locationLine, arrayLine);
    }

    private IEnumerable<PointDetailInsertion> GetArrayedPoints(IEnumerable<PointDetailInsertion> layoutedPoints, Line locationLine, Line arrayLine) {
        return GetArrayedPoints(layoutedPoints, locationLine, arrayLine, 0);
    }

    /// <summary>
    /// Copies every given point to each array position, measured relative to the layout line's
    /// start.
    /// </summary>
    private IEnumerable<PointDetailInsertion> GetArrayedPoints(IEnumerable<PointDetailInsertion> layoutedPoints, Line layoutLine, Line arrayLine, double sideOffset) {

        XYZ referencePoint = layoutLine.GetEndPoint(0);

        // The side offset shifts the line along its own direction before arraying, so every copy
        // inherits that shift. Example: side offset 0.5 with array positions ±1 gives move vectors
        // 0.5·layoutDir ± 1·arrayDir.
        Line offLayoutLine = LineUtils.MoveLine(layoutLine, sideOffset * layoutLine.Direction);

        var arrayedLayouts = GetArrayedLayouts(offLayoutLine, arrayLine);

        List<PointDetailInsertion> pointsOnArray = new List<PointDetailInsertion>();


        foreach (var line in arrayedLayouts) {
            XYZ layoutPoint = line.GetEndPoint(0);

            // Taken from each arrayed line's start relative to the original start; a copy at the
            // original position has a zero vector.
            XYZ moveVector = layoutPoint - referencePoint;

            var movedPointsOnArray = layoutedPoints.Select(di => {

                // Each array position gets new copies; the input points are never moved
                // themselves.
                PointDetailInsertion movedPoint = (PointDetailInsertion)di.GetCopy();

                movedPoint.SetLayoutLocation(di.LayoutLocation + moveVector);

                // The applied move vector is recorded on the copy alongside its new location.
                movedPoint.Translation = moveVector;

                return movedPoint;


            });

            pointsOnArray.AddRange(movedPointsOnArray);

        }


        return pointsOnArray;

    }



    #endregion






    #endregion



    #region For IntersectionsAroundElement

    /// <summary>
    /// The finder returns ready-made insertions, each with its own layout line. Each insertion is
    /// arrayed along the shared array line using that layout line as reference.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutWithArroundIntersections(Line layoutLine, Line arrayLine) {


        var layoutedPoints = _intersectionsFinder.FindIntersectionsWithArroundElements();

        List<PointDetailInsertion> arrayedPoints = new List<PointDetailInsertion>();

        foreach (var item in layoutedPoints) {
            arrayedPoints.AddRange(GetArrayedPoints(item.Insertion, item.LayoutLine, arrayLine));
        }

        return arrayedPoints;
    }
    #endregion









    #region For Simple Strs Virtual intersections

    /// <summary>
    /// For each virtual intersection, the intersected framing element temporarily becomes the host.
    /// Layout and array lines are derived on it from the rule, clamped to the main host's lines,
    /// re-aimed along the main host's directions, and laid out as a plain grid. Host, connection
    /// type and swap flag are restored after the loop.
    /// </summary>
    private List<PointDetailInsertion> ArrayedVirtualIntersectionStrFramingPoints(Line lengthLine, Line arrayLine) {
        List<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>> points = _intersectionsFinder.FindIntersectionsOnPlane().ToList();

        List<PointDetailInsertion> pointDetails = new List<PointDetailInsertion>();

        // Saved so the host and connection type can be restored after the loop replaces them.
        var hostSave = _elementHostBase;

        var connectionTypeSave = _rule.ConnTypeSettings.ConnectionType;


        // Horizontal orientation turns on the swap flag for the whole loop, so X and Y settings
        // exchange roles in every layout helper called below.
        if (_rule.ConnTypeSettings.VirtualIntersectingDetailsOrientation == LineBasedElementPlacementType.Horizontal) {
            _swapArrayToLayoutSettings = true;
        }

        foreach (var item in points) {




            // Set inside the loop on the shared settings object, so the rule-based line helpers
            // and layout methods see AsNone while working on the intersected element.
            _rule.ConnTypeSettings.ConnectionType = ConnectionType.AsNone;


            var host = Base.ElementHost.GetObjectHost(item.Item2, true);

            // The layout helpers read this field, so the following calls compute against the
            // intersected element rather than the main host.
            _elementHostBase = host;


            Line layoutLineOnHost = DetailInserterBase.GetLayoutLine(_rule, _elementHostBase);

            Line arrayLineOnHost = DetailInserterBase.GetArrayLine(_rule, _elementHostBase);



            if (_rule.ConnTypeSettings.VirtualIntersectingDetailsOrientation == LineBasedElementPlacementType.Horizontal) {
                // The array line is recomputed with ReverseBeam set, and the flag is reset
                // straight after so it does not leak into later calls.
                _rule.DetailSettings.ReverseBeam = true;

                arrayLineOnHost = DetailInserterBase.GetArrayLine(_rule, _elementHostBase);

                _rule.DetailSettings.ReverseBeam = false;
            }



            // An intersected element without a usable layout or array line is skipped.
            if (layoutLineOnHost == null || arrayLineOnHost == null) {
                continue;
            }

            // With horizontal orientation the roles cross: the layout line is clamped by the main
            // array line and the array line by the main length line. If clamping returns null, the
            // unclamped line is kept.
            if (_rule.ConnTypeSettings.VirtualIntersectingDetailsOrientation == LineBasedElementPlacementType.Horizontal) {
                layoutLineOnHost = LineUtils.ClampLineWithinHost(arrayLine, layoutLineOnHost) ?? layoutLineOnHost;

                arrayLineOnHost = LineUtils.ClampLineWithinHost(lengthLine, arrayLineOnHost) ?? arrayLineOnHost;
            }
            else {
                layoutLineOnHost = LineUtils.ClampLineWithinHost(lengthLine, layoutLineOnHost) ?? layoutLineOnHost;

                arrayLineOnHost = LineUtils.ClampLineWithinHost(arrayLine, arrayLineOnHost) ?? arrayLineOnHost;

            }


            // Each line keeps its origin and length but is rebuilt along the main host's
            // direction. The grid therefore follows the main host's axes whatever the intersected
            // element's orientation.
            if (_rule.ConnTypeSettings.VirtualIntersectingDetailsOrientation == LineBasedElementPlacementType.Horizontal) {
                layoutLineOnHost = Line.CreateBound(layoutLineOnHost.Origin,
                 layoutLineOnHost.Origin + (arrayLine.Direction * layoutLineOnHost.Length));

                arrayLineOnHost = Line.CreateBound(arrayLineOnHost.Origin,
                 arrayLineOnHost.Origin + (lengthLine.Direction * arrayLineOnHost.Length));

            }
            else {
                layoutLineOnHost = Line.CreateBound(layoutLineOnHost.Origin,
                  layoutLineOnHost.Origin + (lengthLine.Direction * layoutLineOnHost.Length));

                arrayLineOnHost = Line.CreateBound(arrayLineOnHost.Origin,
                  arrayLineOnHost.Origin + (arrayLine.Direction * arrayLineOnHost.Length));

            }



            // The result is a List, so the connection data stamped on the points below is kept.
            var layouts = ArrayLayoutPoints(layoutLineOnHost, arrayLineOnHost);

            layouts.ForEachExt(x => {
                x.ConnectToElement = new ConnectionToElement(item.Item2, ElementConnectionType.ByHost) { Transform = item.Item3 };

                x.Rotation = _layoutSettings.StartLayoutRotate;

                x.PlaceOnHostSideValidator = item.Item4;

                x.DoNotPlaceDetailInPointIfAnotherDetailExists = _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

            });

            pointDetails.AddRange(layouts);

        }
        _elementHostBase = hostSave;

        _rule.ConnTypeSettings.ConnectionType = connectionTypeSave;

        // Reset to false unconditionally, not to a saved value.
        _swapArrayToLayoutSettings = false;

        return pointDetails;
    }
    #endregion










    #region For Intersections
    /// <summary>
    /// Creates one point per plane intersection, ordered by the tuple's Item5. For
    /// real-intersection rules, default searching directions and distances are added. Unless the
    /// connection type is point-based, the points are then arrayed along the host and filtered by
    /// IsOnConnectionElement.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayedIntersectionPoints(Line lengthLine, Line arrayLine) {



        var points = _intersectionsFinder.FindIntersectionsOnPlane().ToList().OrderBy(x => x.Item5);

        List<PointDetailInsertion> pointDetails = new List<PointDetailInsertion>();

        foreach (var item in points) {
            PointDetailInsertion pointDetail = new PointDetailInsertion(item.Item1, _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists) {
                Rotation = _layoutSettings.StartLayoutRotate,

                ConnectToElement = new ConnectionToElement(item.Item2, ElementConnectionType.ByHost) { Transform = item.Item3 },

                PlaceOnHostSideValidator = item.Item4
            };

            pointDetails.Add(pointDetail);

            if (_rule.IsRealIntersection()) {
                // Either a reversed beam or a point marked top-by-project selects the top-side
                // variant of the face searching directions.
                var isTopByProject = _rule.DetailSettings.ReverseBeam || pointDetail.TopByProject;

                List<XYZ> searchingVectors = _elementHostBase.GetFaceSearchingDirections(_rule.XAxis.Location, isTopByProject).ToList();

                pointDetail.DefaultSearchingDirections = new List<Tuple<XYZ, double>>();

                foreach (XYZ searchingVector in searchingVectors) {
                    // VectorUtils.PickVector chooses between the intersection line's direction
                    // (Item6) and the face searching vector.
                    XYZ defSerVec = VectorUtils.PickVector(item.Item6.Direction, searchingVector);

                    double s = PointUtils.GetDistanceInVerctorWithSign(pointDetail.LayoutLocation, item.Item6.GetEndPoint(0), defSerVec);

                    double e = PointUtils.GetDistanceInVerctorWithSign(pointDetail.LayoutLocation, item.Item6.GetEndPoint(1), defSerVec);

                    // The distance is the larger signed reach to the intersection line's two ends,
                    // clamped at zero. Example: s = −0.3, e = 0.8 gives 0.8; both negative gives
                    // 0.
                    double d = DoubleUtilities.GetMax(s, e);

                    if (DoubleUtilities.IsLessOrEqual(d, 0)) {
                        d = 0;
                    }

                    pointDetail.DefaultSearchingDirections.Add(new Tuple<XYZ, double>(defSerVec, d));

                }

            }




        }


        // Point-based and intersection-points-only types return the raw intersection points
        // without arraying or filtering.
        if (_connectionSettings.ConnectionType.IsConnectedByIntersectionPointBased() || _connectionSettings.ConnectionType == ConnectionType.IntersectionPointsOnly) {
            return pointDetails;
        }


        // Points are arrayed using the length line as reference, with the X side offset. The
        // deferred Where below recomputes the searching vector for each point.
        List<PointDetailInsertion> arrayedPoints = GetArrayedPoints(pointDetails, lengthLine, arrayLine, _layoutSettings.SideOffset).ToList();

        return arrayedPoints.Where(p => {
            XYZ searchingVector = _elementHostBase.GetFaceSearchingDirection(_connectionSettings.ConnectionDirection);

            return p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, searchingVector, _connectionSettings, _elementHostBase.LengthCurve?.Direction);
        });
    }





    /// <summary>
    /// Lays out the full grid only if a parallel element lies above or below. Every point connects
    /// to the first one found (element Item1, transform Item5); otherwise nothing is produced.
    /// </summary>
    private IEnumerable<PointDetailInsertion> ArrayLayoutPointsWhereHasParallelConnected(Line layoutLine, Line arrayLine) {


        var checkPoints = _intersectionsFinder.FindParallelBelowOrAbove();

        if (checkPoints.Any()) {
            var points = ArrayLayoutPoints(layoutLine, arrayLine);

            foreach (var point in points) {
                point.ConnectToElement = new ConnectionToElement(checkPoints.First().Item1, ElementConnectionType.ByHost) { Transform = checkPoints.First().Item5 };

                yield return point;

            }
        }



    }
    #endregion






    #region For Connections

    /// <summary>
    /// Lays out points on a line lying on a host face, then keeps those that pass face tests for
    /// the connection direction. The own-face test casts along the searching direction and checks
    /// the ray is clear of host faces. The other-face test repeats this against faces of everything
    /// in the host's bounding box.
    /// </summary>
    private IEnumerable<PointDetailInsertion> GetPointsOnFace(Line lineOnFace, ConnectionDirection connectionDirection, Location searchingDirection) {


        var layoutedPoints = LayoutPoints(lineOnFace);

        var hostFaces = _elementHostBase.AllFaces;

        // Full-length search vector for the clearance tests, scaled by the maximal searching
        // distance.
        var vector = _elementHostBase.GetFaceSearchingDirection(connectionDirection, searchingDirection) * _rule.ConnTypeSettings.MaximalSearchingDistance;


        XYZ maxVector = null;

        List<Tuple<XYZ, XYZ>> gapPoints = null;

        // Only Square and Circle types with a positive minimal distance allow points near, but not
        // on, a face. The gap list then records where each such point's search should start.
        if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0) {
            if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.Square || _rule.ConnTypeSettings.ConnectionType == ConnectionType.Circle) {
                maxVector = _elementHostBase.GetFaceSearchingDirection(connectionDirection, searchingDirection) * _rule.ConnTypeSettings.MinimalSearchingDistance;

                gapPoints = new List<Tuple<XYZ, XYZ>>();
            }
        }






        // Keeps points lying on a host face, or, in the Square/Circle case, within reach of one
        // along maxVector. Because the caller created gapPoints, entries added inside are visible
        // here.
        var pointsOnAbove = GetPointsOnFaces(hostFaces, layoutedPoints.Select(di => di.LayoutLocation), gapPoints, maxVector).ToList();



        // Own-face points are those whose ray from the point (or its gap-shifted start) along the
        // search vector crosses no host face.
        var pointsOwnFace = GetPointsOnFaces(hostFaces, pointsOnAbove, vector, gapPoints).ToList();

        switch (connectionDirection) {
        case ConnectionDirection.Above:
        case ConnectionDirection.CenterAboveBelow:
        case ConnectionDirection.CenterBelow:
            // Above and below directions only need the host's own faces.
            return layoutedPoints.Where(di => pointsOwnFace.Any(p => p == di.LayoutLocation));
        default:
            break;
        }


        // Perpendicular centring checks the opposite side for other elements' faces.
        if (connectionDirection == ConnectionDirection.CenterPerpendicular) {
            vector = -vector;
        }


        var host = _elementHostBase.GetElementsInBoundingBox();

        var allFaces = FaceUtils.GetFacesAndTransformAll(host);



        // Without a searching vector this call only keeps points lying directly on one of the
        // surrounding faces.
        var pointsOnAllFaces = GetPointsOnFaces(allFaces, pointsOnAbove, gapPoints: null).ToList();


        var pointsOtherFace = GetPointsOnFaces(allFaces, pointsOnAllFaces, vector, null).ToList();


        // Combined centre directions accept any point clear on the other-element side, regardless
        // of the own-face result.
        if (connectionDirection == ConnectionDirection.CenterBelowAboveSides || connectionDirection == ConnectionDirection.CenterAllSides) {

            return layoutedPoints.Where(di => pointsOtherFace.Any(p => p == di.LayoutLocation));



        }



        List<XYZ> pointsOnOwnOtherFace = new List<XYZ>();

        pointsOnOwnOtherFace.AddRange(pointsOwnFace);

        pointsOnOwnOtherFace.AddRange(pointsOtherFace);




        // With no other-face hits, the union equals the own-face points.
        if (pointsOtherFace.Count == 0) {
            return layoutedPoints.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));
        }


        // A point present in both lists appears twice, so keeping groups larger than one leaves
        // only points that passed both tests.
        pointsOnOwnOtherFace = pointsOnOwnOtherFace.GroupBy(p => p).Where(p => p.Count() > 1).SelectMany(p => p).ToList();




        return layoutedPoints.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));



    }


    /// <summary>
    /// Returns the points lying on a face within 0.001. In the Square/Circle minimal-distance case
    /// it also accepts points whose short ray along searchingVector crosses a face, recording a gap
    /// pair for each. An empty face set yields an empty result.
    /// </summary>
    private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points, List<Tuple<XYZ, XYZ>> gapPoints = null, XYZ searchingVector = null) {
        List<XYZ> pointsOnFaces = new List<XYZ>();

        if (faces.Count() == 0) {
            return pointsOnFaces;
        }


        // Largest face distance accepted for a gap: 0.001 by default, or the minimal searching
        // distance in the Square/Circle case.
        double searchDistance = 0.001;

        if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0) {
            if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.Square || _rule.ConnTypeSettings.ConnectionType == ConnectionType.Circle) {
                searchDistance = _rule.ConnTypeSettings.MinimalSearchingDistance;
            }
        }






        foreach (XYZ point in points) {
            if (FaceUtils.GetFacesOnPoint(faces.ToList(), point, 0.001).Count > 0) {
                pointsOnFaces.Add(point);
            }
            else if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0 && searchingVector != null) {


                if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.Square || _rule.ConnTypeSettings.ConnectionType == ConnectionType.Circle) {
                    XYZ normalized = searchingVector.Normalize();

                    // Starting 0.0001 along the vector keeps the ray from touching the point
                    // itself.
                    XYZ startPoint = point + normalized * 0.0001;

                    XYZ endPoint = point + searchingVector;

                    Line line = Line.CreateBound(startPoint, endPoint);

                    List<FaceAndTransfom> intersectingFaces = new List<FaceAndTransfom>();

                    // IsIntersectingFaces fills intersectingFaces because a list is passed in.
                    if (IsIntersectingFaces(faces, line, intersectingFaces) > 0) {
                        double distance = double.MaxValue;

                        foreach (var face in intersectingFaces) {
                            XYZ projectedPoint = face.GetPointProjected(point);

                            double pointDistance = projectedPoint != null ? point.DistanceTo(projectedPoint) : double.MaxValue;

                            // Only faces whose projection lies closer than searchDistance count,
                            // and the nearest one wins.
                            if (projectedPoint != null && pointDistance < searchDistance) {
                                if (pointDistance < distance) {
                                    distance = pointDistance;
                                }
                            }

                        }


                        // The gap pair maps the point to its position moved toward the nearest
                        // face. With no qualifying face the point maps to itself but is still
                        // accepted. If the caller passed no list, the pair goes into a local list
                        // that is discarded.
                        if (distance != double.MaxValue) {
                            XYZ projectedPointes = point + searchingVector.Normalize() * distance;

                            pointsOnFaces.Add(point);
                            gapPoints = gapPoints ?? new List<Tuple<XYZ, XYZ>>();

                            gapPoints.Add(new Tuple<XYZ, XYZ>(point, projectedPointes));



                        }
                        else {
                            pointsOnFaces.Add(point);
                            gapPoints = gapPoints ?? new List<Tuple<XYZ, XYZ>>();

                            gapPoints.Add(new Tuple<XYZ, XYZ>(point, point));
                        }



                    }




                }



            }

        }




        return pointsOnFaces;
    }




    /// <summary>
    /// Keeps points whose ray along searchingVector crosses no face. The ray starts 0.01 along the
    /// vector from the point, or from its gap-shifted position when one is recorded.
    /// searchingVector must be non-null, since it is normalised unconditionally.
    /// </summary>
    private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points, XYZ searchingVector, List<Tuple<XYZ, XYZ>> gapPoints = null) {
        List<XYZ> pointsOnFaces = new List<XYZ>();

        foreach (XYZ point in points) {
            var searchPoint = point;

            if (gapPoints != null) {
                var gapPoint = gapPoints.FirstOrDefault(x => x.Item1 == point);

                if (gapPoint != null) {
                    searchPoint = gapPoint.Item2;
                }

            }

            Line line = Line.CreateBound(searchPoint + searchingVector.Normalize() * 0.01, searchPoint + searchingVector);

            // Zero crossings means the space in the searching direction is clear of these faces.
            if (IsIntersectingFaces(faces, line) == 0) {
                pointsOnFaces.Add(point);
            }

        }





        return pointsOnFaces;
    }




    /// <summary>
    /// Deferred iterator yielding the line projected onto planes through each face's origin with
    /// the given direction as normal. A face contributes only when the line's centre is not on side
    /// 1 of its plane and the face contains the projection. The projection is then yielded once for
    /// every face reporting intersections with it, so repeats are possible.
    /// </summary>
    private IEnumerable<Line> GetLinesOnAboveFaces(List<FaceAndTransfom> faces, Line line, XYZ direction) {




        XYZ lineCenter = LineUtils.GetCenter(line);


        foreach (FaceAndTransfom face in faces) {
            var plane = PlaneUtils.NewPlane(direction, face.GetOrigin());

            var projectedLine = ProjectionUtils.LineProjectationOnPlane(plane, line);


            bool isLineAbove = PlaneUtils.PointSideOfPlane(plane, lineCenter) != 1;

            if (isLineAbove) {
                if (face.Intersect(projectedLine) == SetComparisonResult.Subset) {
                    foreach (var faceForChecking in faces) {
                        var intersections = faceForChecking.GetIntersections(projectedLine);

                        if (intersections != null) {
                            if (intersections.Count > 0) {
                                yield return projectedLine;
                            }
                        }

                    }
                }
            }








        }




    }


    /// <summary>
    /// Counts the faces the line crosses or touches. Disjoint and Subset results are excluded, so a
    /// line lying wholly inside a face does not count. When the caller passes a list, the crossed
    /// faces are also added to it.
    /// </summary>
    private int IsIntersectingFaces(IEnumerable<FaceAndTransfom> faces, Line line, List<FaceAndTransfom> intersectingFaces = null) {

        int result = 0;
        foreach (FaceAndTransfom face in faces) {
            SetComparisonResult r = face.Intersect(line);

            if (!(r == SetComparisonResult.Disjoint || r == SetComparisonResult.Subset)) {
                result++;

                // Only a list passed in by the caller is visible afterwards; a list created here
                // is discarded.
                intersectingFaces = intersectingFaces ?? new List<FaceAndTransfom>();

                intersectingFaces.Add(face);
            }



        }
        return result;

    }
    #endregion








    #region For Connecion End

    /// <summary>
    /// Asks the connection finder for end connections only when the layout centres on all sides, or
    /// when a horizontal connection type uses an end-connection direction. Otherwise it returns
    /// null, which the caller treats as no points.
    /// </summary>
    private IEnumerable<EndConnectionData> GetConnectionEndLayouts(XAxisSettings layoutSettings, ConnTypeSettings connectionSettings) {



        IEnumerable<EndConnectionData> connectionPoints = null;

        if (layoutSettings.LayoutDirection == LayoutDirection.CenterAllSides || (connectionSettings.ConnectionType.IsHorizontal() && connectionSettings.ConnectionDirection.IsEndConnection())) {
            return _connectionFinder.GetConnectionEnds(connectionSettings.ConnectionDirection);
        }

        return connectionPoints;
    }




    #endregion



    #endregion







    #endregion
}
