// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A straight line; the raw parameter is the distance from Origin along Direction.</summary>
    public partial class Line : Curve
    {
        /// <summary>Shortest line the stand-in accepts (feet), as Application.ShortCurveTolerance.</summary>
        internal const double ShortCurveTolerance = 1.0 / 256;

        private Line(XYZ origin, XYZ direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public XYZ Origin { get; }

        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
                throw new ArgumentException("The two points are too close to make a line.");
            var line = new Line(endpoint1, endpoint2.Subtract(endpoint1).Divide(length));
            line.Bind(0, length);
            return line;
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
                throw new ArgumentException("The direction has zero length.");
            return new Line(origin, direction.Normalize());
        }

        internal override XYZ PointAt(double parameter) => Origin.Add(Direction.Multiply(parameter));

        internal override XYZ TangentAt(double parameter) => Direction;

        internal override double ParameterOf(XYZ point) => point.Subtract(Origin).DotProduct(Direction);

        internal override double Speed => 1;

        internal override Curve Copy() => CopyWith(Origin, Direction);

        internal override Curve Transformed(Transform transform)
        {
            XYZ direction = transform.OfVector(Direction);
            double scale = direction.GetLength();
            var line = new Line(transform.OfPoint(Origin), direction.Divide(scale));
            if (IsBound)
                line.Bind(GetEndParameter(0) * scale, GetEndParameter(1) * scale);
            return line;
        }

        internal override Curve Reversed()
        {
            if (!IsBound)
                return new Line(Origin, Direction.Negate());
            return CreateBound(GetEndPoint(1), GetEndPoint(0));
        }

        private Line CopyWith(XYZ origin, XYZ direction)
        {
            var line = new Line(origin, direction);
            if (IsBound)
                line.Bind(GetEndParameter(0), GetEndParameter(1));
            return line;
        }
    }
}
