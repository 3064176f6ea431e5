// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A plane: Origin and the orthonormal XVec, YVec, Normal.</summary>
    public partial class Plane : GeometryObject
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.IsZeroLength())
                throw new ArgumentException("The normal has zero length.");
            // the x axis: perpendicular to the normal and to BasisZ (BasisY when the normal is almost vertical)
            XYZ helper = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? XYZ.BasisY : XYZ.BasisZ;
            XYZ x = helper.CrossProduct(n).Normalize();
            return new Plane(origin, x, n.CrossProduct(x), n);
        }

        internal static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            return new Plane(origin, x, y, x.CrossProduct(y).Normalize());
        }

    }
}
