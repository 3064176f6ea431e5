using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.Extentions.Calculate.Intersections
{
    public static class CurveIntersectionExtensions
    {
        /// <summary>
        /// The points where the two curves meet; none where they miss each other.
        /// </summary>
        public static List<XYZ> GetIntersectPoints(this Curve first, Curve second)
        {
            IntersectionUtils.GetIntersections(first, second, out List<XYZ> points);
            return points;
        }
    }
}
