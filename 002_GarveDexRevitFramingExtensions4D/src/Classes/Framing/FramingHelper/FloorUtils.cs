using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingHelper
{
    /// <summary>
    /// A floor's or roof's frame directions compared with a wall's.
    /// </summary>
    public static class FloorUtils
    {
        /// <summary>
        /// The rotation about the floor's left-to-right direction that raises the up direction (Z) of a wall into
        /// the floor's bottom-to-top direction; its inverse lays the floor's vectors as a standing wall's.
        /// </summary>
        public static Transform GetTransformToWallPossiton(XYZ bottomToTop, XYZ leftToRight)
        {
            return Transform.CreateRotation(leftToRight, XYZ.BasisZ.AngleOnPlaneTo(bottomToTop, leftToRight));
        }
    }
}
