using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.Extentions.Calculate.Intersections
{
    public static partial class IntersectUtil
    {
        /// <summary>The distance between two parallel lines, as the geometry library measures it.</summary>
        public static double GetDistanceBetweenParallelLines(Document doc, Line first, Line second)
        {
            return CurveUtils.GetDistanceBetweenParallelLines(first, second);
        }
    }
}
