using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>The end points of the loop's curves, in the loop's order.</summary>
        public static List<XYZ> GetEndPoints(CurveLoop loop)
        {
            return loop.SelectMany(GetEndPoints).ToList();
        }
    }
}
