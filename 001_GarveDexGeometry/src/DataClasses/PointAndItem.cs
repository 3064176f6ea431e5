/*
 * Represents one point on a Revit edge, tagged by which part of the edge it came from, and finds
 * the extreme edge points of a set of faces along a direction. GetEdgesAndPoints turns each
 * referenced edge into its two end points, plus the midpoint for arcs, all mapped through a
 * transform. GetMostDistantPointsByDirection sorts these points along a vector and takes both ends
 * of the order. It then stores the vector as PlaneNormal so GetPlane can build a plane through
 * each chosen point.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Collection.Extensions.Linq;
using GarveDex.Geometry.Comparers;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Geometry.DataClasses;

public class PointAndItem
{
    /// <summary>
    /// Values 0 and 1 select an edge end point. Value 2 marks an arc midpoint or a switch to the
    /// whole-edge reference.
    /// </summary>
    private int endPoint;
    private Edge item;
    private XYZ point;
    public XYZ PlaneNormal;
    public Curve C;


    public PointAndItem(
        XYZ point,
        Edge item,
        int endPoint,
        Curve c = null)
    {
        C = c;
        this.point = point;
        this.item = item;
        this.endPoint = endPoint;
    }

    public Edge Item {
        get => item;
        set => item = value;
    }

    public XYZ Point {
        get => point;
        set => point = value;
    }

    /// <summary>
    /// For 2, returns the edge's own reference; otherwise, the reference of that end. Any exception
    /// gives null.
    /// </summary>
    public Reference GetEndPointReference()
    {
        try {
            if (endPoint == 2) return item.Reference;

            return item.GetEndPointReference(endPoint);
        }
        catch {
        }

        return null;
    }

    /// <summary>
    /// Within this class, PlaneNormal is set only by GetMostDistantPointsByDirection.
    /// </summary>
    public Plane GetPlane()
    {
        return PlaneUtils.NewPlane(PlaneNormal, point);
    }

    public XYZ GetVector(Transform transform)
    {
        try {
            var v = VectorUtils.GetVectorOfCurve(item.AsCurve());
            if (transform != null) return transform.OfVector(v);
            return v;
        }
        catch {
        }

        return null;
    }

    public static void GetMostDistantPointsByDirection(List<Face> allFaces, XYZ vec, Transform t,
        out PointAndItem mdp0, out PointAndItem mdp1)
    {
        mdp0 = null;
        mdp1 = null;
        try {
            var l = GetEdgesAndPoints(FaceUtils.GetEdges(allFaces), t);

            var c = new PointAndEdgeDirectionComaparer(vec);
            l.Sort(c);

            mdp0 = l.First();
            mdp1 = l.Last();
            try {
                // When several points sit at the first extreme, a Line edge is preferred whose
                // vector changes under GetVectorOnPlane onto the plane through zero with normal
                // vec. If none qualifies, the first sorted item is kept.
                var mdp00 = l.First();
                var testlist = l.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));
                if (testlist.Count > 1) {
                    var tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                    try {
                        mdp00 = testlist.Where(x => x.C is Line).FirstOrDefault(x =>
                            !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane)
                                .IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                    }
                    catch {
                    }

                    if (mdp00 != null)
                        mdp0 = mdp00;
                }
            }
            catch {
            }

            try {
                // Applies the same tie-break to the last end of the sorted order.
                var mdp00 = l.Last();
                var testlist = l.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));
                if (testlist.Count > 1) {
                    var tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                    try {
                        mdp00 = testlist.Where(x => x.C is Line).FirstOrDefault(x =>
                            !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane)
                                .IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                    }
                    catch {
                    }

                    if (mdp00 != null)
                        mdp1 = mdp00;
                }
            }
            catch {
            }

            // If the faces yield no points, First throws before this line and both outputs stay
            // null.
            mdp0.PlaneNormal = vec;
            mdp1.PlaneNormal = vec;
        }
        catch {
        }
    }

    public static List<PointAndItem> GetEdgesAndPoints(List<Edge> edges, Transform t)
    {
        var result = new List<PointAndItem>();
        try {
            if (edges != null) {
                if (t == null) t = Transform.Identity;
                foreach (var edge in edges)
                    if (edge != null)
                        if (edge.Reference != null) {
                            var c = edge.AsCurve();
                            if (c != null) {
                                // t falls back to identity, so all points are in one space. Edges
                                // without a reference or a curve are skipped.
                                result.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 0)), edge, 0, c));
                                result.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 1)), edge, 1, c));
                                if (c is Arc)
                                    result.Add(new PointAndItem(t.OfPoint(c.GetMiddlePointOfCurve()), edge, 2, c));
                            }
                        }
            }
        }
        catch {
        }

        return result;
    }


    /// <summary>
    /// Makes GetEndPointReference return the whole edge reference. It is left unchanged when the
    /// edge has no reference.
    /// </summary>
    public void SetUseEdgeReferenceNotEndPoint()
    {
        if (item?.Reference != null) endPoint = 2;
    }
}
