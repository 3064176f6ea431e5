using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The curves of all four sides.
        /// </summary>
        public List<Curve> AllCurves => TopCurves.Concat(RightSideCurves).Concat(BottomCurves).Concat(LeftSideCurves).ToList();

        /// <summary>
        /// The curves of all four sides in a chain, as a closed profile's curve array holds them.
        /// </summary>
        public List<Curve> GetAllCurvesInContiniousManerLikeInCurveArray()
        {
            return CurveUtils.GetContiguosCurves(AllCurves);
        }

        /// <summary>
        /// The extent of the profile along the direction.
        /// </summary>
        public double GetDimensionInVector(XYZ direction)
        {
            return PointUtils.GetDimensionInVector(AllCurves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList(), direction);
        }
    }
}
