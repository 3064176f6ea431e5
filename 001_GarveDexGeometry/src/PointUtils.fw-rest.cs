using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class PointUtils
    {
        /// <summary>
        /// The distance between the points; <paramref name="defaultValue"/> where a point is missing.
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, double defaultValue)
        {
            return a == null || b == null ? defaultValue : a.DistanceTo(b);
        }
    }
}
