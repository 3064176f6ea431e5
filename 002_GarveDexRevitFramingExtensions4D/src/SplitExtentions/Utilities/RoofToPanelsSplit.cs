using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.SplitExtentions.Utilities
{
    /// <summary>
    /// Splits a roof whose top has more than one face into panels, one a face: the roof is divided along the edges
    /// where two of its top faces meet (its ridges, hips and valleys), so that each panel can be framed.
    /// </summary>
    public static class RoofToPanelsSplit
    {
        public static void Split(HostObject roof)
        {
            var edges = roof.GetTopOrBottomFaces(true).Cast<Face>()
                .Select(face => face.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()).Select(edge => edge.AsCurve()).ToList())
                .ToList();
            var splitLines = new List<Curve>();
            for (var i = 0; i < edges.Count; i++)
            {
                splitLines.AddRange(edges[i].Where(curve => edges.Skip(i + 1).Any(other => other.Any(x => IsSameEdge(x, curve)))));
            }

            if (splitLines.Count > 0)
            {
                PartUtils.DivideParts(roof.Document, new List<ElementId> { roof.Id }, new List<ElementId>(), splitLines, ElementId.InvalidElementId);
            }
        }

        private static bool IsSameEdge(Curve a, Curve b)
        {
            return (a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(0)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(1))) ||
                   (a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(1)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(0)));
        }
    }
}
