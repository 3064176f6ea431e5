using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static partial class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points lying farthest back and farthest forward along the direction: of the given curves where
    /// <paramref name="useCurves"/> is set and there are any, else of the element's geometry.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, out XYZ most0, out XYZ most1,
        bool useCurves, List<Curve> curves)
    {
        if (!useCurves || curves == null || curves.Count == 0)
        {
            GetMostDistantPointsOfElement(element, direction, out most0, out most1);
            return;
        }

        most0 = null;
        most1 = null;
        GetMostDistantPointsOfCurves(element.Document, curves, direction, ref most0, ref most1);
    }

    /// <summary>
    /// The points of the curves lying farthest back (<paramref name="most0"/>) and farthest forward
    /// (<paramref name="most1"/>) along the direction; both stay as given where there are no curves.
    /// </summary>
    public static void GetMostDistantPointsOfCurves(Document doc, List<Curve> curves, XYZ direction, ref XYZ most0, ref XYZ most1)
    {
        var points = curves.SelectMany(c => c.Tessellate()).ToList();
        if (points.Count == 0)
        {
            return;
        }

        most0 = points.OrderBy(p => p.DotProduct(direction)).First();
        most1 = points.OrderByDescending(p => p.DotProduct(direction)).First();
    }
}
