// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An edge of a solid: a curve between the faces it bounds.</summary>
    public partial class Edge : GeometryObject
    {
        private readonly Curve _curve;

        internal Edge(Curve curve) => _curve = curve;

        public Curve AsCurve() => _curve.Clone();

        public double ApproximateLength => _curve.Length;

        public XYZ Evaluate(double parameter) => _curve.Evaluate(parameter, true);
    }
}
