using Autodesk.Revit.DB;

namespace GarveDex.Geometry.Extensions
{
    public static partial class CurveExtensions
    {
        /// <summary>
        /// Curves with the same end points, in either order.
        /// </summary>
        public static bool AreEqualInAnyDirection(this Curve curve, Curve other, double treshold = PointUtils.DefaultTolerance)
        {
            return CurveUtils.IsCurvesEqual(curve, other, treshold) || CurveUtils.IsCurvesEqual(curve, other.CreateReversed(), treshold);
        }
    }
}
