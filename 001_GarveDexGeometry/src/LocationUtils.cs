using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Geometry
{
    public static class LocationUtils
    {
        /// <summary>
        /// The curve of the element's location; null for an element placed by a point or not at all.
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve;
        }

        public static Line GetLocationCurveLine(this Element element)
        {
            return GetLocationCurveCurve(element) as Line;
        }

        /// <summary>
        /// A copy of the line of the element's location, which the caller may change; null where it is no line.
        /// </summary>
        public static Line GetLocationCurveLineAsCopy(this Element element)
        {
            return GetLocationCurveLine(element)?.Clone() as Line;
        }

        public static LocationPoint GetLocationPoint(Element element)
        {
            return element?.Location as LocationPoint;
        }

        public static XYZ GetLocationPointPoint(this Element element)
        {
            return GetLocationPoint(element)?.Point;
        }

        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            var curve = GetLocationCurveCurve(element);
            return curve == null ? null : VectorUtils.GetVectorOfCurve(curve);
        }

        public static XYZ GetVectorOfElementLocationLine(Element element)
        {
            var line = GetLocationCurveLine(element);
            return line == null ? null : VectorUtils.GetVectorOfCurve(line);
        }

        /// <summary>
        /// The point an element is placed at, or the ends of its location curve; none for others.
        /// </summary>
        public static List<XYZ> GetLocationPoints(this Element element)
        {
            switch (element?.Location)
            {
                case LocationPoint point:
                    return new List<XYZ> { point.Point };
                case LocationCurve curve:
                    return new List<XYZ> { curve.Curve.GetEndPoint(0), curve.Curve.GetEndPoint(1) };
                default:
                    return new List<XYZ>();
            }
        }

        /// <summary>
        /// The point an element is placed at, or the middle of its location curve; null for others.
        /// </summary>
        public static XYZ GelLocationMiddlePoint(this Element element)
        {
            var points = GetLocationPoints(element);
            return points.Count == 0 ? null : PointUtils.GetMiddlePoint(points);
        }
    }
}
