using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.GeometryAnalyzer.Analyzers.SideCutOut
{
    /// <summary>
    /// Finds the cut-outs of a profile at one of its sides: where the outline leaves the side's line and comes
    /// back to it, the curves in between with the piece of the side's line that closes them form a loop.
    /// </summary>
    public class SideCutOutAnalyzer
    {
        private const double Tolerance = 1e-6;

        public List<List<Curve>> CalculateSideCutOutLoops(List<Curve> outline, Curve sideCurve, XYZ topDir)
        {
            return GetCutOutLoops(outline, sideCurve);
        }

        /// <summary>
        /// The loops of the cut-outs of the outline at the line of <paramref name="sideCurve"/>.
        /// </summary>
        public static List<List<Curve>> GetCutOutLoops(List<Curve> outline, Curve sideCurve)
        {
            var loops = new List<List<Curve>>();
            if (sideCurve == null || outline.Count == 0)
            {
                return loops;
            }
            var origin = sideCurve.GetEndPoint(0);
            var direction = (sideCurve.GetEndPoint(1) - origin).Normalize();
            bool OnLine(XYZ p) => (p - origin).CrossProduct(direction).GetLength() < Tolerance;
            bool IsOnLine(Curve c) => OnLine(c.GetEndPoint(0)) && OnLine(c.GetEndPoint(1));

            var chain = CurveUtils.GetContiguosCurves(outline);
            var first = chain.FindIndex(IsOnLine);
            if (first < 0)
            {
                return loops;
            }
            var ordered = chain.Skip(first).Concat(chain.Take(first)).ToList();
            var onLine = ordered.Where(IsOnLine).ToList();
            var run = new List<Curve>();
            foreach (var curve in ordered.Skip(1).Concat(new[] { ordered[0] }))
            {
                if (!IsOnLine(curve))
                {
                    run.Add(curve);
                    continue;
                }
                if (run.Count > 0)
                {
                    var from = run.Last().GetEndPoint(1);
                    var to = run[0].GetEndPoint(0);
                    var middle = (from + to) / 2;
                    if (OnLine(from) && OnLine(to) && from.DistanceTo(to) > Tolerance && !onLine.Any(c => c.Distance(middle) < Tolerance))
                    {
                        loops.Add(run.Concat(new[] { Line.CreateBound(from, to) }).ToList());
                    }
                    run = new List<Curve>();
                }
            }
            return loops;
        }
    }
}
