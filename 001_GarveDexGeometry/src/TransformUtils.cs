using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class TransformUtils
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

        public static Transform FromGizmoToTopView(this Transform gizmo) => Frame(gizmo, gizmo.BasisX, gizmo.BasisY);

        public static Transform FromGizmoToBottomView(this Transform gizmo) => Frame(gizmo, gizmo.BasisX.Negate(), gizmo.BasisY);

        public static Transform FromGizmoToFrontView(this Transform gizmo) => Frame(gizmo, gizmo.BasisX, gizmo.BasisZ);

        public static Transform FromGizmoToBackView(this Transform gizmo) => Frame(gizmo, gizmo.BasisX.Negate(), gizmo.BasisZ);

        public static Transform FromGizmoToRightView(this Transform gizmo) => Frame(gizmo, gizmo.BasisY, gizmo.BasisZ);

        public static Transform FromGizmoToLeftView(this Transform gizmo) => Frame(gizmo, gizmo.BasisY.Negate(), gizmo.BasisZ);

        /// <summary>The right view turned half round in its plane.</summary>
        public static Transform FromGizmoToRightFlippedView(this Transform gizmo) => Frame(gizmo, gizmo.BasisY.Negate(), gizmo.BasisZ.Negate());

        /// <summary>
        /// The frames of a host's other views, from its front view's frame (right, up, towards the viewer): the back
        /// view seen from behind, the top and bottom views from above and below, the left and right views from the
        /// host's left and right ends.
        /// </summary>
        public static Transform FromFrontToBackView(this Transform front) => Frame(front, front.BasisX.Negate(), front.BasisY);

        public static Transform FromFrontToTopView(this Transform front) => Frame(front, front.BasisX, front.BasisZ.Negate());

        public static Transform FromFrontToBottomView(this Transform front) => Frame(front, front.BasisX, front.BasisZ);

        public static Transform FromFrontToLeftView(this Transform front) => Frame(front, front.BasisZ, front.BasisY);

        public static Transform FromFrontToRightView(this Transform front) => Frame(front, front.BasisZ.Negate(), front.BasisY);

        /// <summary>
        /// The transform moved by another: its bases (and origin) carried by <paramref name="by"/>.
        /// </summary>
        public static Transform TransformTransform(this Transform transform, Transform by)
        {
            return by.Multiply(transform);
        }

        /// <summary>
        /// Whether the two have the same bases, and the same origin where <paramref name="compareOrigin"/> is set.
        /// </summary>
        public static bool IsTwoTransformsEqual(this Transform first, Transform second, bool compareOrigin)
        {
            if (first == null || second == null)
            {
                return first == second;
            }

            return first.BasisX.IsAlmostEqualTo(second.BasisX) && first.BasisY.IsAlmostEqualTo(second.BasisY) &&
                   first.BasisZ.IsAlmostEqualTo(second.BasisZ) && (!compareOrigin || first.Origin.IsAlmostEqualTo(second.Origin));
        }

        /// <summary>
        /// Turns the element about <paramref name="center"/> so that the bases (fromX, fromY, fromZ) go to (toX, toY, toZ):
        /// one rotation about the axis that the turn leaves in place.
        /// </summary>
        public static void RotateToXYZPlane(Element element, XYZ fromX, XYZ fromY, XYZ fromZ, XYZ toX, XYZ toY, XYZ toZ, XYZ center)
        {
            var turn = GetTransformToXYZPlane(fromX, fromY, fromZ, toX, toY, toZ, center);
            XYZ x = turn.BasisX, y = turn.BasisY, z = turn.BasisZ;
            var angle = System.Math.Acos(System.Math.Max(-1, System.Math.Min(1, (x.X + y.Y + z.Z - 1) / 2)));
            if (angle < 1e-9)
            {
                return;
            }

            var axis = new XYZ(y.Z - z.Y, z.X - x.Z, x.Y - y.X);
            if (axis.GetLength() < 1e-9)
            {
                // A half turn: the axis is the longest column of the turn plus the identity.
                var columns = new[] { x + XYZ.BasisX, y + XYZ.BasisY, z + XYZ.BasisZ };
                axis = columns[0];
                foreach (var column in columns)
                {
                    if (column.GetLength() > axis.GetLength())
                    {
                        axis = column;
                    }
                }
            }

            ElementTransformUtils.RotateElement(element.Document, element.Id, Line.CreateUnbound(center, axis.Normalize()), angle);
        }

        private static Transform Frame(Transform gizmo, XYZ right, XYZ up)
        {
            return new Transform(gizmo) { BasisX = right, BasisY = up, BasisZ = right.CrossProduct(up) };
        }
    }
}
