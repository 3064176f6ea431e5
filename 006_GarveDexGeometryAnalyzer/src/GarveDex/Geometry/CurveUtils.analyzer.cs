using System;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>
        /// The unit vector from the curve's start to its end.
        /// </summary>
        public static XYZ Direction(this Curve curve)
        {
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        public static XYZ EndPoint(this Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>
        /// How far the curve's end point (0 or 1) lies from the plane.
        /// </summary>
        public static double DistanceTo(this Curve curve, int index, Plane plane)
        {
            return Math.Abs((curve.GetEndPoint(index) - plane.Origin).DotProduct(plane.Normal));
        }
    }
}
