using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class TransformUtils
    {
        /// <summary>
        /// The transform that takes model points into the frame where <paramref name="leftToRight"/> is X,
        /// <paramref name="bottomToTop"/> is Y and <paramref name="origin"/> (the model origin when null) is the origin.
        /// </summary>
        public static Transform GetTransformToXYPlane(XYZ leftToRight, XYZ bottomToTop, XYZ origin = null)
        {
            var frame = Transform.Identity;
            frame.Origin = origin ?? XYZ.Zero;
            frame.BasisX = leftToRight.Normalize();
            frame.BasisY = bottomToTop.Normalize();
            frame.BasisZ = frame.BasisX.CrossProduct(frame.BasisY);
            return frame.Inverse;
        }

        /// <summary>
        /// The transform, about <paramref name="origin"/>, that turns the basis (fromX, fromY, fromZ) into (toX, toY, toZ).
        /// </summary>
        public static Transform GetTransformToXYZPlane(XYZ fromX, XYZ fromY, XYZ fromZ, XYZ toX, XYZ toY, XYZ toZ, XYZ origin)
        {
            var from = Transform.Identity;
            from.Origin = origin;
            from.BasisX = fromX;
            from.BasisY = fromY;
            from.BasisZ = fromZ;
            var to = Transform.Identity;
            to.Origin = origin;
            to.BasisX = toX;
            to.BasisY = toY;
            to.BasisZ = toZ;
            return to.Multiply(from.Inverse);
        }
    }
}
