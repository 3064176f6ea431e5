/*
 * Treats several element hosts as one composite host. The constructor removes duplicate elements
 * by id, takes facing and hand directions from the first member, and builds system-wide length,
 * width and height lines and a center from the endpoints of every member's dimension lines.
 * Point-based queries first find the member that contains the point and delegate to it, falling
 * back to the first member or to the base class. Whole-system queries such as faces, outline, ids
 * and bounding-box elements merge the results of all members.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.InsertExtensions.Model.Base;

public class ElementHostSystem : ElementHost, IMepHost
{
    /// <summary>
    /// Facing direction of the first member, read once in Initialize; it orients the width line
    /// and, together with _handDirection, the height line.
    /// </summary>
    private XYZ _facingDirection;
    /// <summary>
    /// Direction of the first member's LengthCurve; the system length line is flipped to match it.
    /// </summary>
    private XYZ _handDirection;
    /// <summary>
    /// Members keyed by element id, so an element passed twice is held only once.
    /// </summary>
    private Dictionary<long, ElementHost> _elementHosts;

    /// <summary>
    /// Order matters: _elementHosts must be filled before Initialize, because GetFacingOrientation
    /// and GetAllVertexes read the members through ElementHosts.
    /// </summary>
    public ElementHostSystem(IEnumerable<ElementHost> elementHosts, Document currentProjectDocument) :
        base(elementHosts.First().Element.Instance, currentProjectDocument, true)
    {
        if (elementHosts == null || elementHosts.FirstOrDefault() is null)
            throw new ArgumentException("Elements Host collection must be not null and not empty", "elementsHosts");

        InitializeElementHosts(elementHosts);
        Construct(elementHosts.First().Element.Instance, currentProjectDocument, false);

        Initialize();
    }

    public IEnumerable<ElementHost> ElementHosts => _elementHosts.Values;

    /// <summary>
    /// Concatenates every member's faces with no deduplication, so faces of adjoining members all
    /// appear.
    /// </summary>
    public override List<FaceAndTransfom> AllFaces
    {
        get
        {
            var faces = new List<FaceAndTransfom>();
            foreach (var elementHost in ElementHosts)
                faces.AddRange(elementHost.AllFaces);
            return faces;
        }
    }

    public override BuiltInCategory Category => ElementHosts.First().Category;

    public override XYZ GetFacingOrientation()
    {
        return GetFirstHost().GetFacingOrientation();
    }

    private ElementHost GetFirstHost()
    {
        return ElementHosts.FirstOrDefault();
    }

    public override Line GetLocationLine()
    {
        return GetFirstHost().GetLocationLine();
    }

    public override XYZ GetLocationLineDirection()
    {
        return GetLocationLine().Direction;
    }

    /// <summary>
    /// Uses the direction of the member that contains pointOnHost; when no member is found, it
    /// falls back to the first member's location line direction.
    /// </summary>
    public override XYZ GetLocationLineDirection(XYZ pointOnHost)
    {
        return GetElementHost(pointOnHost)?.GetLocationLineDirection() ?? GetLocationLineDirection();
    }

    public override List<Element> GetElementsInBoundingBox()
    {
        return _elementHosts.Values.SelectMany(elementHost => elementHost.GetElementsInBoundingBox()).ToList();
    }

    /// <summary>
    /// Collects the intersections of searchingLine with every member's geometry and takes the point
    /// farthest from the line's start. It returns the face whose intersection equals that point
    /// within PointUtils tolerance. intersectionPoint is set even when no face matches, and in that
    /// case null is returned.
    /// </summary>
    public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
    {
        var foundIntesectionsWithFaces = new List<FaceAndPoint>();
        foreach (var elementHost in ElementHosts)
        {
            foundIntesectionsWithFaces.AddRange(IntersectionUtils.FindIntersectionsWithFaces(searchingLine,
                elementHost.Element.Instance));
        }

        var farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0),
            foundIntesectionsWithFaces.Select(x => x.Point));
        intersectionPoint = farestPoint;
        var index =
            foundIntesectionsWithFaces.FindIndex(x => PointUtils.IsTwoPointsEqual(x.Point, farestPoint));

        if (index >= 0)
            return foundIntesectionsWithFaces.ElementAt(index).Face;

        return null;
    }

    /// <summary>
    /// Averages the gravity points of the members that return one and skips null ones; for example,
    /// members at (0,0,0) and (4,2,0) give (2,1,0).
    /// </summary>
    public override XYZ GetGravityPoint()
    {
        var gravityPoint = new XYZ();
        var count = 0;
        foreach (var elementHost in ElementHosts)
        {
            var pointGravity = elementHost.GetGravityPoint();
            if (pointGravity is null) 
                continue;
            gravityPoint += pointGravity;
            count++;
        }

        return gravityPoint / count;
    }

    public ElementHost GetElementHost(XYZ point)
    {
        return GetElementHost(point, out XYZ _);
    }

    /// <summary>
    /// Works in two passes. The first pass looks for a member whose IsPointInsideHost accepts the
    /// point as given. The second looks for a member whose LengthCurve passes IsPointInBoundLimits
    /// for the point and whose projection of the point onto that curve lies inside it. Only the
    /// second pass sets elementSystemPointNotOnHost, to that projected point, so a null out value
    /// means the point was already inside a member.
    /// </summary>
    public ElementHost GetElementHost(XYZ point, out XYZ elementSystemPointNotOnHost)
    {
        elementSystemPointNotOnHost = null;
        foreach (var elementHost in ElementHosts)
            if (elementHost.IsPointInsideHost(point))
                return elementHost;

        foreach (var elementHost in ElementHosts)
            if (PointUtils.IsPointInBoundLimits(point, elementHost.LengthCurve))
            {
                var pointOnHost = ProjectionUtils.GetPointProjected(elementHost.LengthCurve, point);
                if (pointOnHost is not null && elementHost.IsPointInsideHost(pointOnHost))
                {
                    elementSystemPointNotOnHost = pointOnHost;
                    return elementHost;
                }
            }

        return null;
    }

    /// <summary>
    /// Both directions come from the first member only, so the whole system is oriented like it;
    /// SetDimensionLines needs both of them set first.
    /// </summary>
    private void Initialize()
    {
        var host = ElementHosts.FirstOrDefault();
        _facingDirection = GetFacingOrientation();
        _handDirection = host.LengthCurve.Direction;
        SetDimensionLines();
    }

    /// <summary>
    /// Keeps the first occurrence of each element id and silently drops later ones.
    /// </summary>
    private void InitializeElementHosts(IEnumerable<ElementHost> elementHosts)
    {
        _elementHosts = new Dictionary<long, ElementHost>();
        foreach (var elementHost in elementHosts)
        {
            var id = elementHost.Element.Instance.Id.IntOrLong();
            if (!_elementHosts.ContainsKey(id))
                _elementHosts.Add(id, elementHost);
        }
    }

    /// <summary>
    /// The three planes pass through the origin, with normals along facing, hand and their cross
    /// product. Each system dimension line comes from a pair of these planes plus every member
    /// vertex. All three lines are then moved to Center and flipped to the expected directions.
    /// </summary>
    private void SetDimensionLines()
    {
        var gravityPoint = new XYZ();
        var facingDirectionPlane = PlaneUtils.NewPlane(_facingDirection, gravityPoint);
        var handPlane = PlaneUtils.NewPlane(_handDirection, gravityPoint);
        var heightPlane = PlaneUtils.NewPlane(_handDirection.CrossProduct(_facingDirection), gravityPoint);
        var allVertexes = GetAllVertexes().ToList();
        LengthCurve = GetDimensionLine(facingDirectionPlane, heightPlane, allVertexes);
        HeightCurve = GetDimensionLine(handPlane, facingDirectionPlane, allVertexes);
        WidthCurve = GetDimensionLine(heightPlane, handPlane, allVertexes);
        Center = GetCenterPoint(_lengthCurve, _widthCurve, _heightCurve, gravityPoint);

        MoveDimensionLinesToPoint(Center);
        ReverseDimensionLinesIfNeeded();
    }

    /// <summary>
    /// Length must run along hand, width along facing, and height along hand × (−facing). That is
    /// facing × hand, the opposite of the height-plane normal used in SetDimensionLines.
    /// </summary>
    private void ReverseDimensionLinesIfNeeded()
    {
        LengthCurve = ReverseLineIfNeeded(LengthCurve, _handDirection);
        WidthCurve = ReverseLineIfNeeded(WidthCurve, _facingDirection);
        HeightCurve = ReverseLineIfNeeded(HeightCurve, _handDirection.CrossProduct(-(_facingDirection)));
    }

    /// <summary>
    /// Reverses whenever the direction is not almost equal to the target, so the result matches the
    /// target only when the line was parallel or anti-parallel to it.
    /// </summary>
    private Line ReverseLineIfNeeded(Line dimensionLine, XYZ shouldHaveDirection)
    {
        if (!shouldHaveDirection.IsAlmostEqualTo(dimensionLine.Direction))
        {
            return dimensionLine.ReverseLine();
        }

        return dimensionLine;
    }

    /// <summary>
    /// Yields six points per member, the two endpoints of each of its length, width and height
    /// lines; SetDimensionLines measures the system's extent from these points.
    /// </summary>
    private IEnumerable<XYZ> GetAllVertexes()
    {
        foreach (var host in ElementHosts)
        {
            yield return host.LengthCurve.GetEndPoint(0);
            yield return host.LengthCurve.GetEndPoint(1);

            yield return host.WidthCurve.GetEndPoint(0);
            yield return host.WidthCurve.GetEndPoint(1);

            yield return host.HeightCurve.GetEndPoint(0);
            yield return host.HeightCurve.GetEndPoint(1);
        }
    }

    public override Outline GetOutline()
    {
        return BoundingBoxUtils.GetOutline(ElementHosts.Select(x => x.Element.Instance).ToList());
    }

    public override List<ElementId> GetHostId()
    {
        return ElementHosts.Select(x => x.Element.Instance.Id).ToList();
    }

    /// <summary>
    /// Moves the point onto the plane through the member's LengthCurve origin, with normal
    /// faceSearchingDirection. If the point lay off the member, it is also projected onto the plane
    /// through the on-curve point, with normal perpendicular to both the length direction and the
    /// search direction. The member then builds the line; null is returned when no member contains
    /// the point.
    /// </summary>
    public override Line GetFaceSearchingLine(XYZ point, XYZ faceSearchingDirection)
    {
        var elementHost = GetElementHost(point, out XYZ elementSystemPointNotOnHost);
        if (elementHost is not null)
        {
            point = ProjectionUtils.PointProjectionOnPlane(
                faceSearchingDirection, elementHost.LengthCurve.Origin,
                point);

            if (elementSystemPointNotOnHost is not null)
                point = ProjectionUtils.PointProjectionOnPlane(
                    elementHost.LengthCurve.Direction.CrossProduct(faceSearchingDirection).Normalize(),
                    elementSystemPointNotOnHost, point);

            return elementHost.GetFaceSearchingLine(point, faceSearchingDirection);
        }

        return null;
    }

    /// <summary>
    /// Unlike GetElementHost, this projects onto each member's unbounded length line, so a point
    /// beyond a member's ends along its axis can still pass the inside test; it returns the first
    /// match or null.
    /// </summary>
    public ElementHost PickHostFromPoint(XYZ point)
    {
        foreach (var elementHost in ElementHosts)
        {
            var pointProjectedOnHost = ProjectionUtils.GetPointProjected(elementHost.LengthCurve.MakeLineUnbound(), point);
            if (elementHost.IsPointInsideHost(pointProjectedOnHost))
                return elementHost;
        }

        return null;
    }
    

    /// <summary>
    /// Falls back in order: first the member containing fromPoint, then the first member if it is a
    /// FabricationMepHost, then the base implementation.
    /// </summary>
    public override List<Plane> GetElementPlane(XYZ fromPoint, ConnectionDirection connectionDirection)
    {
        var elementHost = GetElementHost(fromPoint);
        if (elementHost is not null)
            return elementHost.GetElementPlane(fromPoint, connectionDirection);
        if (ElementHosts.FirstOrDefault() is FabricationMepHost host)
            return host.GetElementPlane(fromPoint, connectionDirection);

        return base.GetElementPlane(fromPoint, connectionDirection);
    }

    /// <summary>
    /// True only when the member containing the point is an IMepHost that reports vertical; a point
    /// outside all members gives false.
    /// </summary>
    public bool IsVertical(XYZ pointOnHost)
    {
        return GetElementHost(pointOnHost) is IMepHost mepHost && mepHost.IsVertical();
    }

    /// <summary>
    /// Checks only the first member, and only when it is a FabricationMepHost.
    /// </summary>
    public bool IsVertical()
    {
        return ElementHosts.FirstOrDefault() is FabricationMepHost host && host.IsVertical();
    }

    /// <summary>
    /// Delegates only for a vertical MEP member that contains the point; every other case returns
    /// null.
    /// </summary>
    public XYZ CalculateDirectionToConnectedElement(XYZ pointOnHost, Element connectedElement,
        Face anyFaceOfConnectedElement, Transform linkedFileTransform)
    {
        if (GetElementHost(pointOnHost) is IMepHost {} mepHost && mepHost.IsVertical())
        {
            return mepHost.CalculateDirectionToConnectedElement(pointOnHost, connectedElement,
                anyFaceOfConnectedElement, linkedFileTransform);
        }

        return null;
    }
}
