using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Model.Base;

/// <summary>
/// What details are placed on: the three dimension lines of a host through its center (length along the host,
/// width across it to its right, height up it) and the faces they are searched on.
/// </summary>
public abstract class ElementHostBase
{
    protected Line _lengthCurve;
    protected Line _widthCurve;
    protected Line _heightCurve;

    public Line LengthCurve { get => _lengthCurve; protected set => _lengthCurve = value; }

    public Line WidthCurve { get => _widthCurve; protected set => _widthCurve = value; }

    public Line HeightCurve { get => _heightCurve; protected set => _heightCurve = value; }

    public XYZ Center { get; protected set; }

    public virtual List<FaceAndTransfom> AllFaces => new List<FaceAndTransfom>();

    public virtual BuiltInCategory Category => BuiltInCategory.INVALID;

    /// <summary>
    /// Far enough to reach any face of the host from a point on it.
    /// </summary>
    public double FaceSearchingDistance => LengthCurve.Length + WidthCurve.Length + HeightCurve.Length;

    public virtual XYZ GetGravityPoint() => Center;

    public virtual List<Element> GetElementsInBoundingBox() => new List<Element>();

    public virtual List<ElementId> GetHostId() => new List<ElementId>();

    public IEnumerable<Line> GetDefiningLines() => new[] { LengthCurve, WidthCurve, HeightCurve };

    /// <summary>
    /// The box the three dimension lines span.
    /// </summary>
    public virtual Outline GetOutline()
    {
        var corners = new List<XYZ>();
        foreach (var l in new[] { -0.5, 0.5 })
            foreach (var w in new[] { -0.5, 0.5 })
                foreach (var h in new[] { -0.5, 0.5 })
                    corners.Add(Center + LengthCurve.Direction * (l * LengthCurve.Length) + WidthCurve.Direction * (w * WidthCurve.Length)
                                + HeightCurve.Direction * (h * HeightCurve.Length));
        return new Outline(new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
            new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)));
    }

    /// <summary>
    /// From the point across the host along the direction, far enough to reach its face on that side.
    /// </summary>
    public virtual Line GetFaceSearchingLine(XYZ point, XYZ faceSearchingDirection)
    {
        if (point == null || faceSearchingDirection == null || faceSearchingDirection.IsZeroLength())
            return null;
        return Line.CreateBound(point, point + faceSearchingDirection.Normalize() * FaceSearchingDistance);
    }

    /// <summary>
    /// The face that the searching line crosses farthest from its start (the host's outer face on that side),
    /// and the point where it does; null where it crosses none.
    /// </summary>
    public virtual FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
    {
        var intersections = new List<FaceAndPoint>();
        foreach (var face in AllFaces)
        {
            var curve = face.T == null ? searchingLine : searchingLine.CreateTransformed(face.T.Inverse);
            if (face.Face.Intersect(curve, out var results) != SetComparisonResult.Overlap || results == null)
                continue;
            foreach (IntersectionResult result in results)
                intersections.Add(new FaceAndPoint(face, face.T == null ? result.XYZPoint : face.T.OfPoint(result.XYZPoint)));
        }

        return GetFarestFace(searchingLine, intersections, out intersectionPoint);
    }

    public FaceAndTransfom GetFarestFace(Line searchingLine, List<FaceAndPoint> intersections, out XYZ intersectionPoint)
    {
        intersectionPoint = GetFarestPoint(searchingLine.GetEndPoint(0), intersections.Select(x => x.Point));
        var point = intersectionPoint;
        return point == null ? null : intersections.First(x => x.Point.IsAlmostEqualTo(point)).Face;
    }

    protected static XYZ GetFarestPoint(XYZ from, IEnumerable<XYZ> points)
    {
        return points.OrderByDescending(p => p.DistanceTo(from)).FirstOrDefault();
    }

    /// <summary>
    /// The directions of the host towards the faces of the location: up, down, left, right, to its start or end.
    /// Top by project takes up as the project sees it (the host's axis nearest to the vertical).
    /// </summary>
    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, bool topByProject)
    {
        var up = topByProject ? GetDirectionByProject(Location.DoubleLocationTop) : HeightCurve.Direction;
        switch (location)
        {
            case Location.AboveFace:
            case Location.DoubleLocationTop:
                return new[] { up };
            case Location.BelowFace:
                return new[] { -up };
            case Location.AboveAndBelow:
                return new[] { up, -up };
            case Location.RightFace:
            case Location.DoubleLocationFront:
                return new[] { WidthCurve.Direction };
            case Location.LeftFace:
            case Location.DoubleLocationBack:
                return new[] { -WidthCurve.Direction };
            case Location.CenterAllSides:
                return new[] { WidthCurve.Direction, -WidthCurve.Direction };
            case Location.Start:
            case Location.DoubleLocationStart:
                return new[] { -LengthCurve.Direction };
            case Location.End:
            case Location.DoubleLocationEnd:
                return new[] { LengthCurve.Direction };
            case Location.StartAndEnd:
                return new[] { -LengthCurve.Direction, LengthCurve.Direction };
            default:
                return new[] { up };
        }
    }

    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, SDRule rule)
    {
        return GetFaceSearchingDirections(location, rule.DetailSettings.ReverseBeam);
    }

    /// <summary>
    /// The direction of the host towards the side a connection is looked for on.
    /// </summary>
    public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection)
    {
        switch (connectionDirection)
        {
            case ConnectionDirection.Bottom:
            case ConnectionDirection.CenterBelow:
                return -HeightCurve.Direction;
            case ConnectionDirection.Left:
                return -WidthCurve.Direction;
            case ConnectionDirection.Right:
            case ConnectionDirection.LeftAndRight:
            case ConnectionDirection.BothSides:
            case ConnectionDirection.CenterPerpendicular:
            case ConnectionDirection.CenterBelowAboveSides:
            case ConnectionDirection.CenterAllSides:
                return WidthCurve.Direction;
            default:
                return HeightCurve.Direction;
        }
    }

    /// <summary>
    /// The direction towards the face of the location where one is given, else towards the connection's side.
    /// </summary>
    public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection, Location searchingDirection)
    {
        return GetFaceSearchingDirections(searchingDirection, false).FirstOrDefault() ?? GetFaceSearchingDirection(connectionDirection);
    }

    /// <summary>
    /// The host's direction (one of its axes, either way) that the project sees as the location: top is the axis
    /// nearest to the vertical, front its width direction, back its opposite.
    /// </summary>
    public XYZ GetDirectionByProject(Location location)
    {
        var axes = new[] { LengthCurve.Direction, -LengthCurve.Direction, WidthCurve.Direction, -WidthCurve.Direction, HeightCurve.Direction, -HeightCurve.Direction };
        switch (location)
        {
            case Location.DoubleLocationTop:
            case Location.AboveFace:
                return axes.OrderByDescending(a => a.DotProduct(XYZ.BasisZ)).First();
            case Location.BelowFace:
                return axes.OrderBy(a => a.DotProduct(XYZ.BasisZ)).First();
            case Location.DoubleLocationBack:
                return -WidthCurve.Direction;
            default:
                return WidthCurve.Direction;
        }
    }

    /// <summary>
    /// The single face location whose direction the face searching direction is; null where none is.
    /// </summary>
    public Location? GetSingleLocationFormDoubleLocationAndSearchingDirection(XYZ faceSearchingDirection, bool topByProject, Location? searchingDirection)
    {
        foreach (var location in new[] { Location.AboveFace, Location.BelowFace, Location.RightFace, Location.LeftFace, Location.Start, Location.End })
        {
            if (GetFaceSearchingDirections(location, topByProject).First().IsAlmostEqualTo(faceSearchingDirection.Normalize()))
                return location;
        }

        return searchingDirection;
    }

    /// <summary>
    /// The plane through the line and along the host's length.
    /// </summary>
    public Plane GetSidePlane(Line line)
    {
        var normal = line.Direction.CrossProduct(LengthCurve.Direction);
        if (normal.IsZeroLength())
            normal = line.Direction.CrossProduct(HeightCurve.Direction);
        return Plane.CreateByNormalAndOrigin(normal.Normalize(), line.GetEndPoint(0));
    }

    /// <summary>
    /// The side offset of configurations that measured it from the host's center: as it is.
    /// </summary>
    public double GetOldSideOffset(Location location, double sideOffset) => sideOffset;

    /// <summary>
    /// The host's up direction, and its left direction as the second.
    /// </summary>
    public XYZ GetTopLeftDirectionConnectionLogic(out XYZ leftDirection)
    {
        leftDirection = -WidthCurve.Direction;
        return HeightCurve.Direction;
    }

    /// <summary>
    /// The planes of the host's faces on the connection's side, through their middle points.
    /// </summary>
    public virtual List<Plane> GetElementPlane(XYZ fromPoint, ConnectionDirection connectionDirection)
    {
        var direction = GetFaceSearchingDirection(connectionDirection);
        var halfExtent = GetDefiningLines().Select(l => System.Math.Abs(l.Direction.DotProduct(direction)) * l.Length / 2).Max();
        return new List<Plane> { Plane.CreateByNormalAndOrigin(direction, Center + direction * halfExtent) };
    }

    /// <summary>
    /// The line along the direction where the two planes meet, through the origin, spanning the points' projections on it.
    /// </summary>
    protected static Line GetDimensionLine(Plane first, Plane second, List<XYZ> points)
    {
        var direction = first.Normal.CrossProduct(second.Normal).Normalize();
        var origin = first.Origin;
        var distances = points.Select(p => (p - origin).DotProduct(direction)).ToList();
        var min = distances.Min();
        var max = distances.Max();
        if (max - min < 1.0 / 256)
            max = min + 1.0 / 256;
        return Line.CreateBound(origin + direction * min, origin + direction * max);
    }

    /// <summary>
    /// The point in the middle of the three dimension lines.
    /// </summary>
    protected static XYZ GetCenterPoint(Line length, Line width, Line height, XYZ origin)
    {
        var center = origin;
        foreach (var line in new[] { length, width, height })
            center += line.Direction * (LineUtils.GetCenter(line) - origin).DotProduct(line.Direction);
        return center;
    }

    protected void MoveDimensionLinesToPoint(XYZ point)
    {
        LengthCurve = LineUtils.MoveLine(LengthCurve, point - LineUtils.GetCenter(LengthCurve));
        WidthCurve = LineUtils.MoveLine(WidthCurve, point - LineUtils.GetCenter(WidthCurve));
        HeightCurve = LineUtils.MoveLine(HeightCurve, point - LineUtils.GetCenter(HeightCurve));
    }
}
