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

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            return new Plane(origin, x, y, x.CrossProduct(y).Normalize());
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ x = point2.Subtract(point1).Normalize();
            XYZ normal = x.CrossProduct(point3.Subtract(point1)).Normalize();
            if (normal.IsZeroLength())
                throw new ArgumentException("The three points lie on one line.");
            return new Plane(point1, x, normal.CrossProduct(x), normal);
        }

        /// <summary>The plane coordinates of point and its signed distance from the plane.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ v = point.Subtract(Origin);
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = v.DotProduct(Normal);
        }
    }
}
