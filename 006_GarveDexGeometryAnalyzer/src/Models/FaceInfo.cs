using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry;

namespace GarveDex.GeometryAnalyzer.Models;

/// <summary>
/// A face of an element with what parsing reads from it: its normal (N) and centre (C) as the face lies in the
/// model (a curved face's at the middle of its edges), its plane (P, through the face's origin) and the plane
/// through its centre.
/// </summary>
public class FaceInfo
{
    private const double Tolerance = 1e-6;

    public FaceInfo(Face face)
    {
        F = face;
        EdgesAll = FaceUtils.GetEdges(face);
        C = face is PlanarFace
            ? FaceUtils.GetFaceCenter(face)
            : PointUtils.GetMiddlePoint(EdgesAll.SelectMany(e => e.AsCurve().Tessellate()).ToList());
        var normal = FaceUtils.GetNormal(face, C);
        N = normal == null || normal.IsZeroLength() ? null : normal.Normalize();
        var origin = FaceUtils.GetNotTransformedOrigin(face) ?? C;
        if (N != null)
        {
            P = Plane.CreateByNormalAndOrigin(N, face is PlanarFace ? origin : C);
            PlaneByCenter = Plane.CreateByNormalAndOrigin(N, C);
        }
    }

    public string GUID { get; } = Guid.NewGuid().ToString();

    public Face F { get; }

    public XYZ N { get; }

    public XYZ C { get; }

    public Plane P { get; }

    public Plane PlaneByCenter { get; }

    public List<Edge> EdgesAll { get; }

    public static List<FaceInfo> FindFacesByDirection(XYZ direction, Transform transform, List<FaceInfo> faces)
    {
        var dir = (transform ?? Transform.Identity).OfVector(direction).Normalize();
        return faces.FindAll(f => f.N != null && f.N.IsAlmostEqualTo(dir, Tolerance));
    }

    /// <summary>
    /// The corner points of all the faces' edges, each once.
    /// </summary>
    public static List<XYZ> CollectAllCutFacesPoints(List<FaceInfo> faces)
    {
        return PointUtils.GetDistinctPoints(faces.SelectMany(f => f.F.GetPointsOfFaceEadges()).ToList());
    }

    /// <summary>
    /// The cylindrical faces grouped by the hole they form: one axis line and one radius.
    /// </summary>
    public static List<List<FaceInfo>> GroupCylindricalFacesByOriginAndSize(List<FaceInfo> faces)
    {
        var groups = new List<List<FaceInfo>>();
        foreach (var face in faces.Where(f => f.F is CylindricalFace))
        {
            var group = groups.FirstOrDefault(g => IsSameHole((CylindricalFace)g[0].F, (CylindricalFace)face.F));
            if (group == null)
            {
                groups.Add(new List<FaceInfo> { face });
            }
            else
            {
                group.Add(face);
            }
        }

        return groups;
    }

    private static bool IsSameHole(CylindricalFace first, CylindricalFace second)
    {
        var axis = first.Axis.Normalize();
        var offset = second.Origin - first.Origin;
        return Math.Abs(Math.Abs(axis.DotProduct(second.Axis.Normalize())) - 1) < Tolerance
               && (offset - axis * offset.DotProduct(axis)).GetLength() < Tolerance
               && Math.Abs(first.get_Radius(0).GetLength() - second.get_Radius(0).GetLength()) < Tolerance;
    }

    /// <summary>
    /// The faces of a host object's solids that the layer type names: those facing up (top surface) or down
    /// (bottom surface, bottom faces), or its sides (a wall's faces towards its exterior and interior, else the
    /// vertical ones).
    /// </summary>
    public static List<FaceInfo> GetFacesInfo(HostObject host, LayerType layerType)
    {
        var faces = new List<FaceInfo>();
        var geometry = host?.get_Geometry(new Options { ComputeReferences = true });
        if (geometry == null)
        {
            return faces;
        }

        foreach (var solid in geometry.OfType<Solid>())
        {
            foreach (Face face in solid.Faces)
            {
                var info = new FaceInfo(face);
                if (info.N != null && IsOfLayer(host, info.N, layerType))
                {
                    faces.Add(info);
                }
            }
        }

        return faces;
    }

    private static bool IsOfLayer(HostObject host, XYZ normal, LayerType layerType)
    {
        var up = normal.DotProduct(XYZ.BasisZ);
        switch (layerType)
        {
            case LayerType.LayerStructureAndCoreTopSurface:
                return up > Tolerance;
            case LayerType.LayerStructureAndCoreBottomSurface:
            case LayerType.BottomFaces:
                return up < -Tolerance;
            case LayerType.SideFaces:
                return host is Wall wall
                    ? Math.Abs(Math.Abs(normal.DotProduct(wall.Orientation)) - 1) < Tolerance
                    : Math.Abs(up) < Tolerance;
            default:
                return false;
        }
    }

    public static IEnumerable<FaceInfo> GetPlanarFacesInfo(HostObject host, LayerType layerType)
    {
        return GetFacesInfo(host, layerType).Where(f => f.F is PlanarFace);
    }

    /// <summary>
    /// In the plane of a sloped face: the horizontal direction to the right (Z x normal) and the direction up
    /// the slope; none (null) for a level face.
    /// </summary>
    public static void DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(FaceInfo face, Plane plane, out XYZ slopeDirection, out XYZ rightDirection)
    {
        slopeDirection = null;
        rightDirection = null;
        var right = XYZ.BasisZ.CrossProduct(plane.Normal);
        if (right.IsZeroLength())
        {
            return;
        }

        rightDirection = right.Normalize();
        slopeDirection = plane.Normal.CrossProduct(rightDirection).Normalize();
    }
}
