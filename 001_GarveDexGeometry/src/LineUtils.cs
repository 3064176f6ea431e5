using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class LineUtils
    {
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }

        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>
        /// A bound line between the two points, or an unbound one through the first in the direction of the second.
        /// </summary>
        public static Line NewLine(XYZ start, XYZ end, bool bound = true)
        {
            return bound ? NewLineBound(start, end) : NewLineUnbound(start, end);
        }

        public static Line MakeLineUnbound(Line line)
        {
            return NewLineUnbound(line.Origin, line.Direction);
        }

        public static XYZ GetEndPoint(Line line, int index)
        {
            return CurveUtils.GetEndPoint(line, index);
        }

        public static XYZ GetCenter(Line line)
        {
            return CurveUtils.GetMiddlePointOfCurve(line);
        }

        public static Line MoveLine(Line line, XYZ vector)
        {
            return (Line)line.CreateTransformed(Transform.CreateTranslation(vector));
        }

        /// <summary>
        /// Lines with the same end points, in either order.
        /// </summary>
        public static bool AreLinesEqual(Line x, Line y)
        {
            return CurveUtils.IsCurvesEqual(x, y, PointUtils.DefaultTolerance) || CurveUtils.IsCurvesEqual(x, y.CreateReversed(), PointUtils.DefaultTolerance);
        }

        public static List<XYZ> GetPointsOfCurves(this IEnumerable<Curve> curves)
        {
            return curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
        }

        /// <summary>
        /// The line whose middle is farthest from the middle of <paramref name="line"/>.
        /// </summary>
        public static Line GetFarestLine(Line line, IEnumerable<Line> lines)
        {
            var center = GetCenter(line);
            return lines?.OrderByDescending(l => GetCenter(l).DistanceTo(center)).FirstOrDefault();
        }

        /// <summary>
        /// The part of <paramref name="line"/> that lies between the ends of <paramref name="host"/>, measured along the
        /// line; null when nothing of it does.
        /// </summary>
        public static Line ClampLineWithinHost(Line host, Line line)
        {
            var direction = line.Direction;
            var origin = line.GetEndPoint(0);
            double lineEnd = (line.GetEndPoint(1) - origin).DotProduct(direction);
            double hostA = (host.GetEndPoint(0) - origin).DotProduct(direction);
            double hostB = (host.GetEndPoint(1) - origin).DotProduct(direction);
            double start = System.Math.Max(0, System.Math.Min(hostA, hostB));
            double end = System.Math.Min(lineEnd, System.Math.Max(hostA, hostB));
            if (end - start < PointUtils.DefaultTolerance)
            {
                return null;
            }

            return NewLineBound(origin + direction * start, origin + direction * end);
        }
    }
}
