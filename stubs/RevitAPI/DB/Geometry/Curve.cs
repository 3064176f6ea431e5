// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A parametric curve, bound between two raw parameters or unbound.</summary>
    public abstract partial class Curve : GeometryObject
    {
        private double _startParameter;
        private double _endParameter;

        public bool IsBound { get; private set; }

        public Reference Reference { get; internal set; }

        /// <summary>The point at a raw parameter.</summary>
        internal abstract XYZ PointAt(double parameter);

        /// <summary>The first derivative at a raw parameter.</summary>
        internal abstract XYZ TangentAt(double parameter);

        /// <summary>The raw parameter of the point of the unbound curve nearest to point.</summary>
        internal abstract double ParameterOf(XYZ point);

        internal abstract Curve Copy();

        internal abstract Curve Transformed(Transform transform);

        internal abstract Curve Reversed();

        /// <summary>Length per unit of raw parameter.</summary>
        internal abstract double Speed { get; }

        internal void Bind(double start, double end)
        {
            _startParameter = start;
            _endParameter = end;
            IsBound = true;
        }

        public double Length => IsBound ? Math.Abs(_endParameter - _startParameter) * Speed : double.PositiveInfinity;

        public double ApproximateLength => Length;

        internal double GetEndParameter(int index)
        {
            if (!IsBound)
                throw new InvalidOperationException("The curve is unbound.");
            return index == 0 ? _startParameter : index == 1 ? _endParameter : throw new ArgumentOutOfRangeException(nameof(index));
        }

        public XYZ GetEndPoint(int index) => PointAt(GetEndParameter(index));

        internal double ComputeRawParameter(double normalizedParameter) =>
            IsBound ? _startParameter + normalizedParameter * (_endParameter - _startParameter) : normalizedParameter;

        public XYZ Evaluate(double parameter, bool normalized) => PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>The nearest point of the curve (its ends included when bound).</summary>
        public IntersectionResult Project(XYZ point)
        {
            double parameter = ParameterOf(point);
            if (IsBound && !IsWithin(parameter))
                parameter = point.DistanceTo(GetEndPoint(0)) <= point.DistanceTo(GetEndPoint(1)) ? _startParameter : _endParameter;
            XYZ nearest = PointAt(parameter);
            return new IntersectionResult { XYZPoint = nearest, Parameter = parameter, Distance = nearest.DistanceTo(point) };
        }

        public double Distance(XYZ point) => Project(point).Distance;

        internal bool IsWithin(double parameter)
        {
            double tolerance = XYZ.Tolerance / Math.Max(Speed, XYZ.Tolerance);
            return parameter >= Math.Min(_startParameter, _endParameter) - tolerance
                && parameter <= Math.Max(_startParameter, _endParameter) + tolerance;
        }

        public void MakeUnbound() => IsBound = false;

        public Curve Clone() => Copy();

        public Curve CreateTransformed(Transform transform) => Transformed(transform);

        public Curve CreateReversed() => Reversed();

        /// <summary>The curve moved by offset along the cross product of its tangent and referenceVector (an arc changes its radius).</summary>
        public Curve CreateOffset(double offset, XYZ referenceVector)
        {
            if (this is Arc arc)
            {
                double radius = arc.Radius + offset * Math.Sign(arc.Normal.DotProduct(referenceVector));
                return Arc.Create(arc.Center, radius, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
            }
            XYZ side = TangentAt(0).CrossProduct(referenceVector).Normalize();
            return CreateTransformed(Transform.CreateTranslation(side.Multiply(offset)));
        }

        /// <summary>Points along the curve, ends included.</summary>
        public IList<XYZ> Tessellate()
        {
            int segments = this is Line ? 1 : Math.Max(2, (int)Math.Ceiling(Math.Abs(_endParameter - _startParameter) / (Math.PI / 180)));
            var points = new List<XYZ>();
            for (int i = 0; i <= segments; i++)
                points.Add(Evaluate((double)i / segments, true));
            return points;
        }
    }
}
