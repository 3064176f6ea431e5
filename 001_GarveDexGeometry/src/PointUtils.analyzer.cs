using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class PointUtils
    {
        public static List<XYZ> GetDistinctPoints(this List<XYZ> points, IEqualityComparer<XYZ> comparer)
        {
            return points.Distinct(comparer).ToList();
        }
    }
}
