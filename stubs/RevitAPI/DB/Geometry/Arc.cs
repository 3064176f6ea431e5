// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A circular arc or circle: Center + Radius (cos t XDirection + sin t YDirection), t in radians.</summary>
    public partial class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
        }

        public XYZ Center { get; }
        public double Radius { get; }
        internal XYZ XDirection { get; }
        internal XYZ YDirection { get; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);

        /// <summary>The arc from end0 to end1 that passes through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = pointOnArc.Subtract(end0), b = end1.Subtract(end0);
            XYZ normal = a.CrossProduct(b);
            if (normal.IsZeroLength())
                throw new ArgumentException("The three points lie on one line.");
            // circumcenter of the triangle end0, pointOnArc, end1
            XYZ center = end0.Add(b.CrossProduct(normal).Multiply(a.DotProduct(a))
                .Add(normal.CrossProduct(a).Multiply(b.DotProduct(b)))
                .Divide(2 * normal.DotProduct(normal)));
            double radius = center.DistanceTo(end0);
            XYZ x = end0.Subtract(center).Normalize();
            XYZ y = normal.Normalize().CrossProduct(x);
            var arc = new Arc(center, radius, x, y);
            arc.Bind(0, arc.AngleOf(end1, 0));
            return arc;
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        /// <summary>
        /// Revit throws when xAxis and yAxis are not both unit length and orthogonal to each other.
        /// This stub instead normalizes both axes and never checks that they are orthogonal.
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (endAngle <= startAngle || radius <= 0)
                throw new ArgumentException("The angles or the radius do not make an arc.");
            var arc = new Arc(center, radius, xAxis.Normalize(), yAxis.Normalize());
            // Here an angle range of 2 pi or more still gives a bound arc. Revit turns such a
            // range into an unbound circle.
            arc.Bind(startAngle, endAngle);
            return arc;
        }

        /// <summary>The angle of point about the center, in [from, from + 2 pi).</summary>
        private double AngleOf(XYZ point, double from)
        {
            XYZ v = point.Subtract(Center);
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection));
            while (angle < from - XYZ.Tolerance)
                angle += 2 * Math.PI;
            while (angle >= from + 2 * Math.PI - XYZ.Tolerance)
                angle -= 2 * Math.PI;
            return angle;
        }

        internal override XYZ PointAt(double parameter) =>
            Center.Add(XDirection.Multiply(Radius * Math.Cos(parameter))).Add(YDirection.Multiply(Radius * Math.Sin(parameter)));

        internal override XYZ TangentAt(double parameter) =>
            XDirection.Multiply(-Radius * Math.Sin(parameter)).Add(YDirection.Multiply(Radius * Math.Cos(parameter)));

        internal override double ParameterOf(XYZ point)
        {
            if (!IsBound)
                return AngleOf(point, 0);
            double start = GetEndParameter(0), end = GetEndParameter(1);
            double angle = AngleOf(point, start);
            // past the end: the nearer end decides, measured the other way round
            if (angle > end && angle - end > start + 2 * Math.PI - angle)
                angle -= 2 * Math.PI;
            return angle;
        }

        internal override double Speed => Radius;

        internal override Curve Copy()
        {
            var arc = new Arc(Center, Radius, XDirection, YDirection);
            if (IsBound)
                arc.Bind(GetEndParameter(0), GetEndParameter(1));
            return arc;
        }

        internal override Curve Transformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection);
            var arc = new Arc(transform.OfPoint(Center), Radius * x.GetLength(), x.Normalize(), transform.OfVector(YDirection).Normalize());
            if (IsBound)
                arc.Bind(GetEndParameter(0), GetEndParameter(1));
            return arc;
        }

        /// <summary>Same points, run the other way: t becomes start + end - t.</summary>
        internal override Curve Reversed()
        {
            double sum = IsBound ? GetEndParameter(0) + GetEndParameter(1) : 0;
            XYZ x = XDirection.Multiply(Math.Cos(sum)).Add(YDirection.Multiply(Math.Sin(sum)));
            XYZ y = XDirection.Multiply(Math.Sin(sum)).Subtract(YDirection.Multiply(Math.Cos(sum)));
            var arc = new Arc(Center, Radius, x, y);
            if (IsBound)
                arc.Bind(GetEndParameter(0), GetEndParameter(1));
            return arc;
        }
    }
}
