using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class LineUtils
    {
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }

        public static Line NewLineUnbound(this XYZ origin, XYZ direction)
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

        public static Line MakeLineUnbound(this Line line)
        {
            return NewLineUnbound(line.Origin, line.Direction);
        }

        public static XYZ GetEndPoint(Line line, int index)
        {
            return CurveUtils.GetEndPoint(line, index);
        }

        public static XYZ GetCenter(this Line line)
        {
            return CurveUtils.GetMiddlePointOfCurve(line);
        }

        /// <summary>
        /// The same line running the other way.
        /// </summary>
        public static Line ReverseLine(this Line line)
        {
            return NewLineBound(line.GetEndPoint(1), line.GetEndPoint(0));
        }

        public static Line MoveLine(this Line line, XYZ vector)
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

        /// <summary>
        /// The lines of the element's geometry, those of the instances in it too, each with the transform that places it
        /// in the model (null for the element's own); <paramref name="instanceTransform"/> is that of the last instance.
        /// </summary>
        public static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(Element element, out Transform instanceTransform,
            bool computeReferences, View view = null)
        {
            var options = new Options { ComputeReferences = computeReferences, View = view };
            var result = new List<Tuple<Line, Transform>>();
            instanceTransform = null;
            AddLinesAndTransforms(element.get_Geometry(options), null, result, ref instanceTransform);
            return result;
        }

        private static void AddLinesAndTransforms(GeometryElement geometry, Transform transform,
            List<Tuple<Line, Transform>> result, ref Transform instanceTransform)
        {
            if (geometry == null)
            {
                return;
            }

            foreach (var geometryObject in geometry)
            {
                if (geometryObject is Line line)
                {
                    result.Add(Tuple.Create(line, transform));
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    instanceTransform = transform == null ? instance.Transform : transform.Multiply(instance.Transform);
                    AddLinesAndTransforms(instance.GetSymbolGeometry(), instanceTransform, result, ref instanceTransform);
                }
            }
        }

        /// <summary>
        /// The line made longer on the side where the point lies beyond it, up to the point's place along it; the
        /// line as it is where the point lies alongside it.
        /// </summary>
        public static Line LengthenLineToPoint(this Line line, XYZ point)
        {
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var along = (point - start).DotProduct(line.Direction);
            if (along > line.Length)
            {
                return NewLineBound(start, start + line.Direction * along);
            }

            return along < 0 ? NewLineBound(start + line.Direction * along, end) : line;
        }

        /// <summary>
        /// The line made longer by <paramref name="length"/> at both ends.
        /// </summary>
        public static Line LengthenLine(this Line line, double length)
        {
            return LengthenLine(line, length, length);
        }

        /// <summary>
        /// The line made longer by <paramref name="startLength"/> before its start and by
        /// <paramref name="endLength"/> past its end; a negative length makes it shorter there.
        /// </summary>
        public static Line LengthenLine(this Line line, double startLength, double endLength)
        {
            return NewLineBound(line.GetEndPoint(0) - line.Direction * startLength,
                line.GetEndPoint(1) + line.Direction * endLength);
        }
    }
}
