using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class CurveUtils
    {
        public static CurveArray ConvertToArray(this List<Curve> curves)
        {
            var array = new CurveArray();
            curves.ForEach(array.Append);
            return array;
        }
    }
}
