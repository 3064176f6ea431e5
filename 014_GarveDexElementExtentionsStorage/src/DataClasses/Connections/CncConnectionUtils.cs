using System;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;

/// <summary>
/// How two CNC members meet, read from their location curves where they meet.
/// </summary>
public static class CncConnectionUtils
{
    private const double Tolerance = 0.001;

    /// <summary>
    /// A stud's end on a plate gives SBE_/STE_ (its start or end) with the plate's end or middle; plates or studs end
    /// to end on one line EEPP/EESS; plate ends PE_PE; else SM_ with the end (or the middle) of the member that meets
    /// the other. The side is L where the member that meets runs along <paramref name="studBasis"/> (or none is
    /// given), else N.
    /// </summary>
    public static CncConnectionType GetConnectionType(CNCElement host, CNCElement other, out XYZ vectorFromConnection,
        out bool isIntersectingEndWithOther, out bool hostMemberConnectsWithEndPoint, out bool thisIntersectingMemberConnectsWithEndPoint,
        CncType cncExportType, XYZ studBasis, bool includeEndToEndOnSameLine)
    {
        var hostCurve = host.CurveOfInstance;
        var otherCurve = other.CurveOfInstance;
        int hostEnd = EndOn(hostCurve, otherCurve), otherEnd = EndOn(otherCurve, hostCurve);
        hostMemberConnectsWithEndPoint = hostEnd >= 0;
        thisIntersectingMemberConnectsWithEndPoint = otherEnd >= 0;
        isIntersectingEndWithOther = hostEnd >= 0 || otherEnd >= 0;
        bool hostIsPlate = host.MemberType.IsPlate(), otherIsPlate = other.MemberType.IsPlate();
        var studEndOnPlate = !hostIsPlate && hostEnd >= 0 && otherIsPlate || !otherIsPlate && otherEnd >= 0 && hostIsPlate;
        var hostMeets = studEndOnPlate ? !hostIsPlate : otherEnd < 0 && hostEnd >= 0;
        var (meeting, end, metEnd) = hostMeets ? (host, hostEnd, otherEnd) : (other, otherEnd, hostEnd);
        var curve = meeting.CurveOfInstance;
        vectorFromConnection = end == 1
            ? VectorUtils.GetVector(curve.GetEndPoint(1), curve.GetEndPoint(0)).Normalize()
            : VectorUtils.GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1)).Normalize();
        var side = studBasis == null || vectorFromConnection.DotProduct(studBasis) >= 0 ? "L" : "N";
        if (hostEnd >= 0 && otherEnd >= 0 && Direction(hostCurve).CrossProduct(Direction(otherCurve)).GetLength() < Tolerance)
            return hostIsPlate && otherIsPlate ? CncConnectionType.EEPP : CncConnectionType.EESS;
        if (hostEnd >= 0 && otherEnd >= 0 && hostIsPlate && otherIsPlate)
            return CncConnectionType.PE_PE;
        var name = studEndOnPlate
            ? (end == 0 ? "SBE" : "STE") + "_P" + (metEnd >= 0 ? "E" : "M")
            : "SM_" + (meeting.MemberType.IsPlate() ? "P" : "S") + (end < 0 ? "M" : end == 0 ? "SE" : "EE");
        return (CncConnectionType)Enum.Parse(typeof(CncConnectionType), name + side);
    }

    /// <summary>
    /// The end of the curve (0 or 1) that lies on the other curve; -1 where neither does.
    /// </summary>
    private static int EndOn(Curve curve, Curve other)
    {
        return other.IsOnCurve(curve.GetEndPoint(0), Tolerance) ? 0 : other.IsOnCurve(curve.GetEndPoint(1), Tolerance) ? 1 : -1;
    }

    private static XYZ Direction(Curve curve) => VectorUtils.GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1)).Normalize();
}
