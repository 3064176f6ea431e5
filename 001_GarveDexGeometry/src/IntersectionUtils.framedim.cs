using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>The points where the curve meets the face; empty where it doesn't.</summary>
        public static List<XYZ> GetIntersections(Curve curve, Face face)
        {
            face.Intersect(curve, out IntersectionResultArray results);
            return results == null ? new List<XYZ>() : results.Cast<IntersectionResult>().Select(r => r.XYZPoint).ToList();
        }
    }
}
