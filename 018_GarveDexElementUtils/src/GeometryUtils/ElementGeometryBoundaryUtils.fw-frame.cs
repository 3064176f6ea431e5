using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static partial class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points of the element's solids: those along each edge.
    /// </summary>
    public static List<XYZ> GetAllPointsInGeometry(this Element element)
    {
        return GetAllPointsInGeometry(new[] { element });
    }
}
