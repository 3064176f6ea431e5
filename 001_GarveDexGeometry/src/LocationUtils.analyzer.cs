using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class LocationUtils
    {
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
