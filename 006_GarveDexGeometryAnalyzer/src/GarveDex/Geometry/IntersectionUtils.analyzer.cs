using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>
        /// The points where the line meets the face.
        /// </summary>
        public static List<XYZ> FindIntersectionMethod(Line line, Face face)
        {
            if (face.Intersect(line, out var results) != SetComparisonResult.Overlap || results == null)
            {
                return new List<XYZ>();
            }

            return results.Cast<IntersectionResult>().Select(r => r.XYZPoint).ToList();
        }
    }
}
