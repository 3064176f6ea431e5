using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class CurveArrayUtils
    {
        /// <summary>
        /// The end points of all the curves, repeats kept.
        /// </summary>
        public static List<XYZ> GetAllPoints(List<Curve> curves)
        {
            return curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
        }

        /// <summary>
        /// The lowest Z of the end points of the profile's curves.
        /// </summary>
        public static double FindSmallestZ(CurveArray profile)
        {
            return profile.Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0).Z, c.GetEndPoint(1).Z }).Min();
        }

        /// <summary>The loop of edges of the greatest total length, or null where there are none.</summary>
        public static EdgeArray GetLongestEdgeLoop(EdgeArrayArray loops) =>
            loops.Cast<EdgeArray>().OrderByDescending(l => l.Cast<Edge>().Sum(e => e.ApproximateLength)).FirstOrDefault();
    }
}
