/*
 * Pairs a mesh with the transform that places it in model coordinates, built only through Create,
 * and lazily computes the transformed vertices.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public class MeshWithTransform
{
    private List<XYZ> _transformedVertices;

    private MeshWithTransform() { }

    private MeshWithTransform(Transform t, Mesh m)
    {
        T = t;
        M = m;
    }

    public Transform T { get; set; }
    public Mesh M { get; set; }

    public static MeshWithTransform Create(Transform t, Mesh m)
    {
        return new MeshWithTransform(t, m);
    }

    public List<XYZ> GetTransformedVertices()
    {
        // The cache is filled only while IsEmpty reports it empty; later changes to T or M do not
        // refresh it.
        if (_transformedVertices.IsEmpty())
        {
            _transformedVertices = M.Vertices.Select(vertex => T.OfPoint(vertex)).ToList();
        }

        return _transformedVertices;
    }
}
