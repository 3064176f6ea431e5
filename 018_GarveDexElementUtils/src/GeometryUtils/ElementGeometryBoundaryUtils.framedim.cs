using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static partial class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points farthest back and forward along the right direction (left, right) and along the up direction
    /// (bottom, top); all null where there are no points.
    /// </summary>
    public static MostDistantPointsInView GetMostDistantPoints(IEnumerable<XYZ> points, XYZ rightDirection, XYZ upDirection)
    {
        var list = points.ToList();
        return new MostDistantPointsInView
        {
            Left = list.OrderBy(p => p.DotProduct(rightDirection)).FirstOrDefault(),
            Right = list.OrderByDescending(p => p.DotProduct(rightDirection)).FirstOrDefault(),
            Bottom = list.OrderBy(p => p.DotProduct(upDirection)).FirstOrDefault(),
            Top = list.OrderByDescending(p => p.DotProduct(upDirection)).FirstOrDefault()
        };
    }
}
