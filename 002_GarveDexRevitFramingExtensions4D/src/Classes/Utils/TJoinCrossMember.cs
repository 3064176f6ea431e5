/*
 * Holds a cross member's core width, core curve and WallAndInteger record, and tests whether two
 * such members overlap at a T-join. IsIntersecting measures the horizontal gap from each member's
 * nearer endpoint to a vertical plane through the other member's core curve. It then compares that
 * gap with half a core width.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils;

public class TJoinCrossMember
{
    private WallAndInteger _info;
    private double _coreWidth;
    private Curve _coreCurve;

    public double CoreWidth
    {
        get => _coreWidth;
        set => _coreWidth = value;
    }

    public Curve CoreCurve
    {
        get => _coreCurve;
        set => _coreCurve = value;
    }

    public WallAndInteger Info
    {
        get => _info;
        set => _info = value;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public TJoinCrossMember(double coreWidth, Curve coreCurve, WallAndInteger info)
    {
        _coreWidth = coreWidth;
        _coreCurve = coreCurve;
        _info = info;
    }

    /// <summary>
    /// Returns true if either test passes. In the first, this member's nearer endpoint lies within
    /// half its own core width of the other's plane. In the second, the other's nearer endpoint
    /// distance plus half this width is within half the other's width. With widths 0.5 and 1.0, an
    /// endpoint 0.2 away passes the first test (0.2 ≤ 0.25) and the second (0.2 + 0.25 = 0.45 ≤
    /// 0.5). A null member or any exception gives false.
    /// </summary>
    public bool IsIntersecting(TJoinCrossMember otherMember)
    {
        try
        {
            if (otherMember != null)
            {
                // compare external points of each one and check if distance is smaller than two core cross members distances
                Plane pairLeftPlane = PlaneUtils.NewPlane((otherMember.CoreCurve.GetVectorOfCurve()).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                // Each plane's normal is a curve direction crossed with Z, so each plane is
                // vertical and contains that curve's line through its start point.
                Plane pairRightPlane = PlaneUtils.NewPlane((CoreCurve.GetVectorOfCurve()).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(CoreCurve, 0));

                // Take distance between pair member internal points and main curve
                XYZ pnt0 = pairLeftPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(CoreCurve, 0));
                XYZ pnt1 = pairLeftPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(CoreCurve, 1));

                // Only the closer of the two endpoints counts, so one end near the plane is
                // enough.
                double distance = pnt0.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 0));
                if (pnt1.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1)) < distance)
                {
                    distance = pnt1.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1));
                }

                if (distance < CoreWidth / 2 ||
                    distance.IsDoublesEqual(CoreWidth / 2))
                {
                    return true;
                }

                // other way around
                pnt0 = pairRightPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                pnt1 = pairRightPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));

                distance = pnt0.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                if (pnt1.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1)) < distance)
                {
                    distance = pnt1.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));
                }

                distance += (CoreWidth / 2);

                if (distance < otherMember.CoreWidth / 2 ||
                    distance.IsDoublesEqual(otherMember.CoreWidth / 2))
                {
                    return true;
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }
}
