/*
 * Null-or-empty checks for lists and collections, and the minimum and maximum corners of the
 * axis-aligned box around a set of points.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// The point of the smallest X, Y and Z of all points (the minimum corner of their box).
        /// </summary>
        public static XYZ GetXYZMinFromMany(this List<XYZ> points)
        {
            // Each coordinate is taken on its own, so the result need not be one of the points:
            // (0,5,1) and (3,2,4) give (0,2,1). An empty list throws.
            return new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
        }

        public static XYZ GetXYZMaxFromMany(this List<XYZ> points)
        {
            return new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
        }

        /// <summary>
        /// The array versions copy the array to a list and use the list versions.
        /// </summary>
        public static XYZ GetXYZMinFromMany(this XYZ[] points) => points.ToList().GetXYZMinFromMany();

        public static XYZ GetXYZMaxFromMany(this XYZ[] points) => points.ToList().GetXYZMaxFromMany();
    }
}
