using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Enums;

namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The six planes of the box around an element, each with its normal pointing out of the box: Left and Right
/// bound its length (its start and end), Top and Bottom its height, Front and Back its width. As the beam lies in
/// the machine, Top is the top side, Bottom the table side, Back the fence side and Front the side opposite it.
/// </summary>
public class BoundingPlanes
{
    private const double Tolerance = 1e-6;

    public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane front, Plane back)
    {
        Left = left;
        Right = right;
        Top = top;
        Bottom = bottom;
        Front = front;
        Back = back;
    }

    public Plane Left { get; set; }

    public Plane Right { get; set; }

    public Plane Top { get; set; }

    public Plane Bottom { get; set; }

    public Plane Front { get; set; }

    public Plane Back { get; set; }

    public Plane TopSide => Top;

    public Plane TableSide => Bottom;

    public Plane FenceSide => Back;

    public Plane FenceSideOp => Front;

    /// <summary>
    /// Distances along the element are measured from its start.
    /// </summary>
    public Plane StartPlaneForDistance => Left;

    public List<Plane> AllPlanes => new() { Left, Right, Top, Bottom, Front, Back };

    /// <summary>
    /// The centre line of the box, from the middle of its start to the middle of its end.
    /// </summary>
    public Line CenterL => Line.CreateBound(CenterOn(Left), CenterOn(Right));

    private XYZ CenterOn(Plane end)
    {
        var point = end.Origin;
        point = Middle(Top, Bottom, point);
        point = Middle(Front, Back, point);
        return point - end.Normal * (point - end.Origin).DotProduct(end.Normal);
    }

    private static XYZ Middle(Plane first, Plane second, XYZ point)
    {
        var n = first.Normal;
        var toFirst = (first.Origin - point).DotProduct(n);
        var toSecond = (second.Origin - point).DotProduct(n);
        return point + n * ((toFirst + toSecond) / 2.0);
    }

    /// <summary>
    /// The eight corners of the box.
    /// </summary>
    public IEnumerable<XYZ> EndPoints()
    {
        foreach (var end in new[] { Left, Right })
        {
            foreach (var height in new[] { Top, Bottom })
            {
                foreach (var width in new[] { Front, Back })
                {
                    yield return Corner(end, height, width);
                }
            }
        }
    }

    private static XYZ Corner(Plane a, Plane b, Plane c)
    {
        var point = a.Origin;
        for (var i = 0; i < 3; i++)
        {
            foreach (var plane in new[] { a, b, c })
            {
                point -= plane.Normal * (point - plane.Origin).DotProduct(plane.Normal);
            }
        }

        return point;
    }

    /// <summary>
    /// The plane whose normal is the given direction (or its opposite too when anySide).
    /// </summary>
    public Plane FindPlaneByNormal(XYZ normal, bool anySide = false)
    {
        var n = normal.Normalize();
        return AllPlanes.FirstOrDefault(p => p != null && p.Normal.IsAlmostEqualTo(n, Tolerance))
               ?? (anySide ? AllPlanes.FirstOrDefault(p => p != null && p.Normal.IsAlmostEqualTo(n.Negate(), Tolerance)) : null);
    }

    public Plane GetBoundingPlaneByPosition(CutPosition position)
    {
        switch (position)
        {
            case CutPosition.Left: return Left;
            case CutPosition.Right: return Right;
            case CutPosition.TopSide: return TopSide;
            case CutPosition.TableSide: return TableSide;
            case CutPosition.FenceSide: return FenceSide;
            case CutPosition.FenceOpSide: return FenceSideOp;
            default: return null;
        }
    }

    public CutPosition FindPositionByNormal(XYZ normal)
    {
        var plane = FindPlaneByNormal(normal);
        return Enum.GetValues(typeof(CutPosition)).Cast<CutPosition>()
            .FirstOrDefault(position => plane != null && GetBoundingPlaneByPosition(position) == plane);
    }

    /// <summary>
    /// The side planes along a long side of the element: seen from outside that side, with the element running
    /// from its start to its end, the plane on the left hand and the one on the right hand. Ends have none.
    /// </summary>
    public void FindLeftRightSidePlanesForCutPosition(CutPosition position, out Plane left, out Plane right)
    {
        FindLeftRightSidePlanesForCutPosition(GetBoundingPlaneByPosition(position), out left, out right);
    }

    public void FindLeftRightSidePlanesForCutPosition(Plane positionPlane, out Plane left, out Plane right)
    {
        left = null;
        right = null;
        var length = Right.Normal;
        if (positionPlane == null || Math.Abs(positionPlane.Normal.DotProduct(length)) > Tolerance)
        {
            return;
        }

        left = FindPlaneByNormal(positionPlane.Normal.CrossProduct(length));
        right = FindPlaneByNormal(length.CrossProduct(positionPlane.Normal));
    }

    /// <summary>
    /// The planes the curve (or its unbound extension) crosses, with their positions and the crossing points;
    /// the end planes are left out unless asked for, and with onlyOnBox a point must lie on the box.
    /// </summary>
    public List<Tuple<CutPosition, Plane, XYZ>> FindIntersectingPlanes(Curve curve, bool includeEndPlanes, bool unbound, bool onlyOnBox)
    {
        var result = new List<Tuple<CutPosition, Plane, XYZ>>();
        var start = curve.GetEndPoint(0);
        var direction = curve.GetEndPoint(1) - start;
        foreach (CutPosition position in Enum.GetValues(typeof(CutPosition)))
        {
            var plane = GetBoundingPlaneByPosition(position);
            if (plane == null || (!includeEndPlanes && (position == CutPosition.Left || position == CutPosition.Right)))
            {
                continue;
            }

            var along = direction.DotProduct(plane.Normal);
            if (Math.Abs(along) < Tolerance)
            {
                continue;
            }

            var t = (plane.Origin - start).DotProduct(plane.Normal) / along;
            if (!unbound && (t < -Tolerance || t > 1 + Tolerance))
            {
                continue;
            }

            var point = start + direction * t;
            if (!onlyOnBox || IsPointInside(point))
            {
                result.Add(Tuple.Create(position, plane, point));
            }
        }

        return result;
    }

    /// <summary>
    /// True when the point is inside the box or on its planes.
    /// </summary>
    public bool IsPointInside(XYZ point)
    {
        return AllPlanes.All(p => (point - p.Origin).DotProduct(p.Normal) <= Tolerance);
    }
}
