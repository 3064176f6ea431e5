/*
 * Splits a face's edge loops into an outer boundary and its holes, and tests whether one loop lies
 * within another. GetInnerLoopsFromFace treats as outer the loop whose tessellated points are
 * farthest apart; the other public helpers call it and keep one of its results. The containment
 * test flattens both loops onto the outer loop's plane and checks each tessellated point of the
 * tested loop against that polygon. It counts points on an edge as inside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.GeometryAnalyzer.Analyzers;

public static class BaseProfileManager
{
    /// <summary>
    /// The edge loops of a face as curves: the outer one (the widest) given out, the others (its holes) returned.
    /// </summary>
    public static List<List<Curve>> GetInnerLoopsFromFace(Face face, out List<Curve> outerLoop)
    {
        var loops = face.EdgeLoops.Cast<EdgeArray>().Select(loop => loop.Cast<Edge>().Select(e => e.AsCurve()).ToList()).ToList();
        // On a tie the loop listed first wins; a face with no loops gives null.
        outerLoop = loops.OrderByDescending(Span).FirstOrDefault();
        // Copied to a local because a lambda cannot use an out parameter.
        var outer = outerLoop;
        // The comparison is by reference, so only the chosen list is left out.
        return loops.Where(loop => loop != outer).ToList();
    }

    private static double Span(List<Curve> loop)
    {
        var points = loop.SelectMany(c => c.Tessellate()).ToList();
        // Every pair of points is compared. For example, (0,0,0), (4,0,0) and (4,3,0) give 5.
        return points.Max(p => points.Max(q => p.DistanceTo(q)));
    }

    /// <summary>
    /// True when every curve of the loop lies inside the other loop or on it.
    /// </summary>
    public static bool IsLoopInsideLoopByCurveInsideCompletelyOrEndPoint(this List<Curve> loop, List<Curve> outerLoop)
    {
        if (outerLoop == null || outerLoop.Count == 0)
        {
            return false;
        }

        // Skip(1) drops each curve's start point, which repeats the previous curve's end when the
        // curves are chained.
        var polygon = outerLoop.SelectMany(c => c.Tessellate().Skip(1)).ToList();
        var normal = NewellNormal(polygon);
        var u = (polygon[1] - polygon[0]).Normalize();
        // u follows the first polygon edge, and v lies in the plane at right angles to it, with
        // polygon[0] as the origin.
        var v = normal.CrossProduct(u);
        var flat = polygon.Select(p => new UV((p - polygon[0]).DotProduct(u), (p - polygon[0]).DotProduct(v))).ToList();
        return loop.SelectMany(c => c.Tessellate())
            .Select(p => new UV((p - polygon[0]).DotProduct(u), (p - polygon[0]).DotProduct(v)))
            .All(p => IsInsideOrOn(flat, p));
    }

    private static XYZ NewellNormal(List<XYZ> polygon)
    {
        var normal = XYZ.Zero;
        for (var i = 0; i < polygon.Count; i++)
        {
            // Sums the cross products of consecutive vertices, wrapping back to the first.
            normal += polygon[i].CrossProduct(polygon[(i + 1) % polygon.Count]);
        }

        return normal.Normalize();
    }

    private static bool IsInsideOrOn(List<UV> polygon, UV point)
    {
        const double tolerance = 1e-6;
        var inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            var a = polygon[i];
            var b = polygon[j];
            var ab = new UV(b.U - a.U, b.V - a.V);
            var ap = new UV(point.U - a.U, point.V - a.V);
            var length = ab.U * ab.U + ab.V * ab.V;
            // t is the point's projection onto the edge, clamped to the segment; a zero-length
            // edge uses its start.
            var t = length == 0 ? 0 : Math.Max(0, Math.Min(1, (ap.U * ab.U + ap.V * ab.V) / length));
            // Edge (0,0)-(2,0) with point (1,0): t = 0.5 and the offset is 0, so the point is on
            // the edge.
            if (Math.Abs(ap.U - t * ab.U) < tolerance && Math.Abs(ap.V - t * ab.V) < tolerance)
            {
                return true;
            }

            // Toggles on each edge a ray towards +U crosses; the first test skips horizontal
            // edges, so the division never divides by zero.
            if ((a.V > point.V) != (b.V > point.V) && point.U < (b.U - a.U) * (point.V - a.V) / (b.V - a.V) + a.U)
            {
                inside = !inside;
            }
        }

        return inside;
    }

    /// <summary>
    /// The outer loop of the face as a profile.
    /// </summary>
    public static CurveArray CalculateProfileFromFace(Face face)
    {
        GetInnerLoopsFromFace(face, out var outerLoop);
        var profile = new CurveArray();
        // A face with no loops gives an empty profile.
        outerLoop?.ForEach(profile.Append);
        return profile;
    }

    public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, XYZ leftToRight, XYZ bottomToTop)
    {
        return ProfileCurveModelAnalyzer.GetProfileCurveModel(profile, null, leftToRight, bottomToTop);
    }

    /// <summary>
    /// The loops of the face's holes.
    /// </summary>
    public static List<List<Curve>> CalculateInnerLoopsFromFace(this Face face)
    {
        return GetInnerLoopsFromFace(face, out _);
    }
}
