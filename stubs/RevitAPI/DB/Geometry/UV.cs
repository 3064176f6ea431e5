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

        internal double DotProduct(UV source) => U * source.U + V * source.V;
        internal double CrossProduct(UV source) => U * source.V - V * source.U;
        internal double GetLength() => Math.Sqrt(U * U + V * V);
        internal double DistanceTo(UV source) => (this - source).GetLength();

        public static UV operator +(UV left, UV right) => new UV(left.U + right.U, left.V + right.V);
        public static UV operator -(UV left, UV right) => new UV(left.U - right.U, left.V - right.V);
        public static UV operator *(UV left, double value) => new UV(left.U * value, left.V * value);
    }
}
