using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry.DataClasses
{
    /// <summary>
    /// The outline of a profile (a host layer, a part, an opening) split into its four sides, each a chain of curves.
    /// </summary>
    public class ProfileCurveModel
    {
        public List<Curve> TopCurves { get; set; } = new List<Curve>();

        public List<Curve> BottomCurves { get; set; } = new List<Curve>();

        public List<Curve> LeftSideCurves { get; set; } = new List<Curve>();

        public List<Curve> RightSideCurves { get; set; } = new List<Curve>();

        public int GetTotalCurveCount()
        {
            return TopCurves.Count + BottomCurves.Count + LeftSideCurves.Count + RightSideCurves.Count;
        }
    }
}
