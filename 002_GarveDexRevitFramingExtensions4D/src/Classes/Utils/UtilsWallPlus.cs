using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Helpers of the frame elements' location lines.
    /// </summary>
    public static partial class UtilsWallPlus
    {
        /// <summary>
        /// The end of the curve (0 or 1) nearer to the point.
        /// </summary>
        public static int GetLocationCurveEndFromPoint(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point) <= curve.GetEndPoint(1).DistanceTo(point) ? 0 : 1;
        }
    }
}
