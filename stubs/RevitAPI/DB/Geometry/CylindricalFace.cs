// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A face on a cylinder: the point of (u, v) is Origin + cos u Radius(0) + sin u Radius(1) + v Axis.</summary>
    public partial class CylindricalFace : Face
    {
        private readonly XYZ[] _radius;

        internal CylindricalFace(XYZ origin, XYZ axis, XYZ radius0, XYZ radius1)
        {
            Origin = origin;
            Axis = axis;
            _radius = new[] { radius0, radius1 };
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }

        public XYZ get_Radius(int index) => _radius[index];

        public override XYZ Evaluate(UV point) =>
            Origin.Add(_radius[0].Multiply(Math.Cos(point.U))).Add(_radius[1].Multiply(Math.Sin(point.U))).Add(Axis.Multiply(point.V));

        public override XYZ ComputeNormal(UV point) =>
            _radius[0].Multiply(Math.Cos(point.U)).Add(_radius[1].Multiply(Math.Sin(point.U))).Normalize();
    }
}
