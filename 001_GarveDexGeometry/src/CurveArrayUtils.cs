using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveArrayUtils
    {
        /// <summary>
        /// The end points of all the curves, repeats kept.
        /// </summary>
        public static List<XYZ> GetAllPoints(List<Curve> curves)
        {
            return curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
        }
    }
}
