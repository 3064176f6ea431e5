using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveArrayUtils
    {
        /// <summary>
        /// The lowest Z of the end points of the profile's curves.
        /// </summary>
        public static double FindSmallestZ(CurveArray profile)
        {
            return profile.Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0).Z, c.GetEndPoint(1).Z }).Min();
        }
    }
}
