/*
 * Pairs a Revit Reference with the geometry it came from: a face and its transform, a point with a
 * solid id, a centerline, or an edge point. Each constructor fills only its own subset of
 * properties. Origin and normal are read from the face in its own coordinates and mapped through T
 * when T is set. Equality first compares cached stable representation strings and then falls back
 * to comparing origin and normal.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Geometry.DataClasses;

public class FaceAndReference
{
    public string SolidGuid;

    public FaceAndReference(Face face, Reference reference, Transform t = null)
    {
        Face = face;
        Reference = reference;
        T = t;
    }

    public FaceAndReference(Reference reference, XYZ point, string solidGuid = "")
    {
        Point = point;
        Reference = reference;
        SolidGuid = solidGuid;
    }

    public FaceAndReference(LineAndTransform centerline, Transform t = null)
    {
        C = centerline;
        Reference = centerline.L.Reference;
        T = t;
    }

    public FaceAndReference(Reference reference, PointAndItem edge, Transform t = null)
    {
        Edge = edge;
        Reference = reference;
        T = t;
    }

    public FaceAndReference(Face planarFace, Transform t = null) : this(planarFace, planarFace.Reference, t)
    {
    }

    public Face Face { get; set; }
    public PointAndItem Edge { get; set; }
    public PointAndItem Edge0 { get; set; }
    public Reference Reference { get; set; }
    public Transform T { get; set; }
    public Element E { get; set; }
    public XYZ Point { get; set; }
    public LineAndTransform C { get; set; }
    public string StableRepresentation { get; set; }
    public string EdgeJoinStableRepresentation { get; set; }

    public XYZ GetOrigin()
    {
        if (T != null) {
            return T.OfPoint(Face.GetNotTransformedOrigin());
        }

        return Face.GetNotTransformedOrigin();
    }

    /// <summary>
    /// Applies T first and outterT second, so outterT must map from the space that T maps into.
    /// </summary>
    public XYZ GetOrigin(Transform outterT)
    {
        if (outterT != null) {
            return outterT.OfPoint(GetOrigin());
        }

        return GetOrigin();
    }

    public XYZ GetNormal()
    {
        var n = Face.GetNormal();
        if (T != null && n != null) {
            return T.OfVector(n);
        }

        return n;
    }

    public XYZ GetNormalNotTransformed()
    {
        return Face.GetNormal();
    }

    /// <summary>
    /// An edge-based instance takes its plane from the edge point, through that point with its
    /// PlaneNormal. Otherwise the plane passes through the face origin with the face normal, both
    /// mapped through T.
    /// </summary>
    public Plane GetPlane()
    {
        if (Edge == null) return PlaneUtils.NewPlane(GetNormal(), GetOrigin());
        return Edge.GetPlane();
    }

    /// <summary>
    /// Nulls and instances without E are skipped and duplicates are removed. If an exception is
    /// thrown mid-loop, the partly filled list is returned without the Distinct step.
    /// </summary>
    public static List<Element> GetElements(List<FaceAndReference> fars)
    {
        var l = new List<Element>();
        try {
            foreach (var far in fars)
                if (far != null)
                    if (far.E != null)
                        l.Add(far.E);
            l = l.Distinct().ToList();
        }
        catch {
        }

        return l;
    }

    /// <summary>
    /// Adds _mainElement once per distinct non-null SolidGuid: guids a, a, b give a list holding
    /// the same element twice.
    /// </summary>
    public static List<Element> GetSolidElements(List<FaceAndReference> fars, Element _mainElement)
    {
        var res = new List<Element>();
        try {
            var list = new List<string>();
            foreach (var far in fars)
                if (far != null)
                    if (far.SolidGuid != null)
                        list.Add(far.SolidGuid);
            list = list.Distinct().ToList();
            foreach (var guid in list) res.Add(_mainElement);
        }
        catch {
        }

        return res;
    }

    /// <summary>
    /// Only instances where both sides have a face can match. Equal stable strings return true at
    /// once; if they differ or the conversion throws, origin and normal are compared with
    /// IsAlmostEqualTo, and any exception there yields false.
    /// </summary>
    public bool IsEqualTo(FaceAndReference x, Document doc)
    {
        try {
            if (Face != null && x.Face != null) {
                try {
                    if (ConvertToStableRepresentation(doc) == x.ConvertToStableRepresentation(doc))
                        return true;
                }
                catch {
                }

                if (GetOrigin().IsAlmostEqualTo(x.GetOrigin()))
                    if (GetNormal().IsAlmostEqualTo(x.GetNormal()))
                        return true;
            }
        }
        catch {
        }

        return false;
    }

    /// <summary>
    /// The string is cached in StableRepresentation on first success. A null result is not cached,
    /// so the conversion is retried on the next call; a value set from outside is used as is.
    /// </summary>
    private string ConvertToStableRepresentation(Document doc)
    {
        if (StableRepresentation == null) StableRepresentation = Face?.Reference?.ConvertToStableRepresentation(doc);
        return StableRepresentation;
    }

    public bool IsEqualTo(Face f, Document doc)
    {
        try {
            if (Face != null && f != null)
                if (ConvertToStableRepresentation(doc) == f.Reference?.ConvertToStableRepresentation(doc))
                    return true;
        }
        catch {
        }


        return false;
    }
}
