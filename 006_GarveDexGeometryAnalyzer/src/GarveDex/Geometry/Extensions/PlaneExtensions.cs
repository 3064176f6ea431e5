using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry.Extensions
{
    public static partial class PlaneExtensions
    {
        /// <summary>
        /// The distance between two parallel planes: that of the second's origin from the first.
        /// </summary>
        public static double DistanceTo(this Plane plane, Plane other)
        {
            return plane.DistanceTo(other.Origin);
        }

        public static double DistanceTo(this Plane plane, XYZ point)
        {
            return Math.Abs((point - plane.Origin).DotProduct(plane.Normal));
        }

        /// <summary>
        /// The point farthest from the plane.
        /// </summary>
        public static XYZ MostDistantPoint(this Plane plane, List<XYZ> points)
        {
            return points.OrderByDescending(plane.DistanceTo).FirstOrDefault();
        }

        public static XYZ Project(this Plane plane, XYZ point)
        {
            return point - plane.Normal * (point - plane.Origin).DotProduct(plane.Normal);
        }

        /// <summary>
        /// The line between its end points projected onto the plane.
        /// </summary>
        public static Curve Project(this Plane plane, Curve curve)
        {
            return Line.CreateBound(plane.Project(curve.GetEndPoint(0)), plane.Project(curve.GetEndPoint(1)));
        }
    }
}
