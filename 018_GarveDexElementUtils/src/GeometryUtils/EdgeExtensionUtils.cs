using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static class EdgeExtensionUtils
{
    /// <summary>
    /// The edges of the element's solids as curves; with <paramref name="recursive"/>, those of its nested instances too.
    /// </summary>
    public static List<Curve> GetEdgesAsCurves(Element element, bool recursive)
    {
        List<Solid> solids = null;
        SolidExtensionUtils.GetSolids(element, ref solids, recursive);
        return solids.SelectMany(x => x.Edges.Cast<Edge>()).Select(x => x.AsCurve()).ToList();
    }
}
