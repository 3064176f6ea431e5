// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>An affine map: point' = Origin + x*BasisX + y*BasisY + z*BasisZ.</summary>
    public partial class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public XYZ get_Basis(int index) => index == 0 ? BasisX : index == 1 ? BasisY : index == 2 ? BasisZ : throw new ArgumentOutOfRangeException(nameof(index));

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public bool IsIdentity => IsTranslation && Origin.IsZeroLength();

        internal bool IsTranslation =>
            BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        internal double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>Rotation by angle (radians, right hand) about an axis through the origin.</summary>
        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            // Rodrigues: v' = v cos + (k x v) sin + k (k.v)(1 - cos)
            XYZ Rotate(XYZ v) => v.Multiply(cos).Add(k.CrossProduct(v).Multiply(sin)).Add(k.Multiply(k.DotProduct(v) * (1 - cos)));
            XYZ bx = Rotate(XYZ.BasisX), by = Rotate(XYZ.BasisY), bz = Rotate(XYZ.BasisZ);
            XYZ rotatedOrigin = bx.Multiply(origin.X).Add(by.Multiply(origin.Y)).Add(bz.Multiply(origin.Z));
            return new Transform(origin.Subtract(rotatedOrigin), bx, by, bz);
        }

        public XYZ OfVector(XYZ vector) =>
            BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

        public XYZ OfPoint(XYZ point) => Origin.Add(OfVector(point));

        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < XYZ.Tolerance)
                    throw new InvalidOperationException("The transform is not invertible.");
                // rows of the inverse matrix are the cross products of the columns over the determinant
                XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
                var inverse = new Transform(XYZ.Zero, new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z));
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }
    }
}
