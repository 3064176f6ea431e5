using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.SolidUtils;

namespace GarveDex.ElementUtils.GeometryUtils;

public static class EdgeExtensionUtils
{
    /// <summary>
    /// The edges of the element's solids as curves; with <paramref name="recursive"/>, those of its nested instances too.
    /// </summary>
    public static List<Curve> GetEdgesAsCurves(this Element element, bool recursive = true)
    {
        List<Solid> solids = null;
        SolidExtensionUtils.GetSolids(element, ref solids, recursive);
        return solids.SelectMany(x => x.Edges.Cast<Edge>()).Select(x => x.AsCurve()).ToList();
    }

    /// <summary>
    /// The edges of the element's solids as the view shows them (an element such as a rebar has its geometry
    /// only in a view).
    /// </summary>
    public static List<Curve> GetEdgesAsCurves(this Element element, View view)
    {
        List<SolidAndTransform> solids = null;
        SolidExtensionUtils.GetSolidsAndTransforms(element, ref solids, true, new Options { View = view });
        return solids.SelectMany(x => x.Solid.Edges.Cast<Edge>()).Select(x => x.AsCurve()).ToList();
    }
}
