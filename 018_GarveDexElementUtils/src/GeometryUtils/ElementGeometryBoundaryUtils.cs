using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils.GeometryUtils;

public static partial class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points of the elements' solids: those along each edge.
    /// </summary>
    public static List<XYZ> GetAllPointsInGeometry(IEnumerable<Element> elements)
    {
        return elements.SelectMany(e => SolidUtilities.GetSolids(e, false))
            .SelectMany(s => s.Edges.Cast<Edge>())
            .SelectMany(edge => edge.AsCurve().Tessellate())
            .ToList();
    }

    /// <summary>
    /// The points of the element's geometry lying farthest back (<paramref name="most0"/>) and farthest forward
    /// (<paramref name="most1"/>) along the direction; both null where it has no solids.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, out XYZ most0, out XYZ most1)
    {
        var points = GetAllPointsInGeometry(new[] { element });
        most0 = points.OrderBy(p => p.DotProduct(direction)).FirstOrDefault();
        most1 = points.OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault();
    }
}
