/*
 * Collects the meshes in an element's geometry, each paired with the transform that places it in
 * model coordinates. The basic overload reads one level of geometry: meshes directly in the
 * element get the identity transform, meshes inside a GeometryInstance's symbol geometry get that
 * instance's transform, and everything else is ignored. The recursive overload adds the same
 * results for each family-instance subcomponent, depth first.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static class MeshExtensionUtils
{
    /// <summary>
    /// <see cref="GetMeshAndTransforms(Element, Options, bool)"/>
    /// </summary>
    /// <param name="element"></param>
    /// <param name="recursive"></param>
    /// <param name="opt"></param>
    /// <returns></returns>
    public static List<MeshWithTransform> GetMeshAndTransforms(this Element element, bool recursive, Options opt = null)
    {
        // The element's own meshes come first and subcomponent results are appended after them;
        // the same options object, possibly null, is passed down to every level.
        var meshAndTransforms = GetMeshAndTransforms(element, opt);
        if (recursive)
        {
            //Recursevely process each subcomponent
            if (element is FamilyInstance famInstance)
            {
                var subElements = SubComponentsUtils.GetSubComponents(famInstance);
                if (subElements != null)
                {
                    foreach (var subElem in subElements)
                    {
                        meshAndTransforms.AddRange(GetMeshAndTransforms(subElem, recursive, opt));
                    }
                }
            }
        }

        return meshAndTransforms;
    }

    public static List<MeshWithTransform> GetMeshAndTransforms(this Element element, Options opt = null)
    {
        var meshAndTransforms = new List<MeshWithTransform>();

        if (element == null)
        {
            return meshAndTransforms;
        }

        // Without caller options, fine detail with computed references is used; a fresh Options is
        // built on each call, so recursive calls without options each create their own.
        if (opt == null)
        {
            opt = element.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
        }

        var geomElem = element.get_Geometry(opt);
        if (geomElem == null)
        {
            return meshAndTransforms;
        }

        foreach (var geomObj in geomElem)
        {
            //The transformation is identity since this mesh is already in global coordinates
            if (geomObj is Mesh mesh)
            {
                meshAndTransforms.Add(MeshWithTransform.Create(Transform.Identity, mesh));
                continue;
            }

            if (geomObj is not GeometryInstance geomInstance)
            {
                continue;
            }

            var instGeomElem = geomInstance.GetSymbolGeometry();
            if (instGeomElem == null)
            {
                continue;
            }

            // Only meshes are taken from the symbol geometry; GeometryInstance objects nested
            // inside it are not expanded.
            foreach (var instGeomObj in instGeomElem)
            {
                if (instGeomObj is not Mesh instMesh)
                {
                    continue;
                }

                //The mesh from GetSymbolGeometry is not in a global coordinates so its transformation must be applied:
                meshAndTransforms.Add(MeshWithTransform.Create(geomInstance.Transform, instMesh));
            }
        }

        return meshAndTransforms;
    }
}
