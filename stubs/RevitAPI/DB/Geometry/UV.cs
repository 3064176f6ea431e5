// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector in the parameter space of a face.</summary>
    public partial class UV
    {
        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public static UV Zero => new UV(0, 0);
        public static UV BasisU => new UV(1, 0);
        public static UV BasisV => new UV(0, 1);

        public UV Add(UV source) => new UV(U + source.U, V + source.V);
        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);
        public UV Multiply(double value) => new UV(U * value, V * value);
        public UV Divide(double value) => new UV(U / value, V / value);
        public UV Negate() => new UV(-U, -V);
        public double DotProduct(UV source) => U * source.U + V * source.V;
        public double CrossProduct(UV source) => U * source.V - V * source.U;
        public double GetLength() => Math.Sqrt(U * U + V * V);

        public UV Normalize()
        {
            double length = GetLength();
            return length < XYZ.Tolerance ? Zero : Divide(length);
        }

        public double DistanceTo(UV source) => Subtract(source).GetLength();

        public bool IsAlmostEqualTo(UV source) => IsAlmostEqualTo(source, XYZ.Tolerance);

        public bool IsAlmostEqualTo(UV source, double tolerance) =>
            Math.Abs(U - source.U) <= tolerance && Math.Abs(V - source.V) <= tolerance;

        /// <summary>The angle from this vector to source, counterclockwise, 0 to 2 pi.</summary>
        public double AngleTo(UV source)
        {
            double angle = Math.Atan2(CrossProduct(source), DotProduct(source));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public static UV operator +(UV left, UV right) => left.Add(right);
        public static UV operator -(UV left, UV right) => left.Subtract(right);
        public static UV operator -(UV source) => source.Negate();
        public static UV operator *(UV left, double value) => left.Multiply(value);
        public static UV operator *(double value, UV right) => right.Multiply(value);
        public static UV operator /(UV left, double value) => left.Divide(value);

        public override string ToString() => $"({U:0.000000000}, {V:0.000000000})";
    }
}
