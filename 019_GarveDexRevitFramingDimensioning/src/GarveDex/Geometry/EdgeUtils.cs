using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.Geometry
{
    /// <summary>
    /// Edges of faces found by where they lie along a direction.
    /// </summary>
    public static partial class EdgeUtils
    {
        /// <summary>The points of the faces' edges lying farthest back (mdp0) and farthest forward (mdp1) along the direction, placed by the transform.</summary>
        public static void GetMostDistantPointsByDirection(Document doc, List<FaceAndReference> faces, XYZ direction, Transform transform,
            ref PointAndItem mdp0, ref PointAndItem mdp1)
        {
            PointAndItem.GetMostDistantPointsByDirection(faces.Select(f => f.Face).ToList(), direction, transform, out mdp0, out mdp1);
        }

        /// <summary>The points of the faces' edges lying farthest back and forward along the direction, placed by the faces' transform.</summary>
        public static void GetMostDistantPointsByDirection(List<FaceAndReference> faces, XYZ direction, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            PointAndItem.GetMostDistantPointsByDirection(faces.Select(f => f.Face).ToList(), direction, faces.FirstOrDefault()?.T, out mdp0, out mdp1);
        }

        /// <summary>
        /// The edges lying farthest along the direction (where their middles fall on the test line) among those
        /// whose direction crossed with crossWith runs along crossWithResult.
        /// </summary>
        public static List<Edge> GetMostDistantEdges(Document doc, List<Edge> edges, XYZ direction, XYZ crossWithResult, XYZ crossWith, Line testLine)
        {
            return Farthest(edges.Where(e => RunsAcross(e, crossWithResult, crossWith)), direction, testLine);
        }

        /// <summary>The first of the edges lying farthest along the direction among those that run across, or null.</summary>
        public static Edge GetMostDistantEdge(Document doc, List<Edge> edges, XYZ direction, XYZ crossWithResult, XYZ crossWith, Line testLine)
        {
            return GetMostDistantEdges(doc, edges, direction, crossWithResult, crossWith, testLine).FirstOrDefault();
        }

        /// <summary>The first of the edges lying farthest along the direction, whatever way they run, or null.</summary>
        public static Edge GetMostDistantEdgeDontCheckNoDirectionOfEdges(Document doc, List<Edge> edges, XYZ direction, XYZ crossWithResult, XYZ crossWith, Line testLine)
        {
            return Farthest(edges, direction, testLine).FirstOrDefault();
        }

        /// <summary>
        /// The middle of the loop's end points; <paramref name="isFound"/> tells whether the loop had points.
        /// </summary>
        public static XYZ GetEdgeArrayCenter(EdgeArray loop, Face face, ref bool isFound)
        {
            List<XYZ> points = loop.Cast<Edge>().Select(e => e.Evaluate(0)).ToList();
            isFound = points.Count > 0;
            return isFound ? points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count : null;
        }

        private static bool RunsAcross(Edge edge, XYZ crossWithResult, XYZ crossWith)
        {
            XYZ cross = VectorUtils.GetVectorOfCurve(edge.AsCurve()).CrossProduct(crossWith);
            return !cross.IsZeroLength() && cross.IsVectorsEqualAnySide(crossWithResult);
        }

        private static List<Edge> Farthest(IEnumerable<Edge> edges, XYZ direction, Line testLine)
        {
            var placed = edges.Select(e => new { Edge = e, At = ProjectionUtils.GetPointProjected(testLine, e.AsCurve().Evaluate(0.5, true)).DotProduct(direction) }).ToList();
            if (placed.Count == 0)
            {
                return new List<Edge>();
            }
            double farthest = placed.Max(p => p.At);
            return placed.Where(p => farthest - p.At < 1e-6).Select(p => p.Edge).ToList();
        }
    }
}
