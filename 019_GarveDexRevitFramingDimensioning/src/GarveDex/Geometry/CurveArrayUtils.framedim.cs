using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveArrayUtils
    {
        /// <summary>The loop of edges of the greatest total length, or null where there are none.</summary>
        public static EdgeArray GetLongestEdgeLoop(EdgeArrayArray loops) =>
            loops.Cast<EdgeArray>().OrderByDescending(l => l.Cast<Edge>().Sum(e => e.ApproximateLength)).FirstOrDefault();
    }
}
