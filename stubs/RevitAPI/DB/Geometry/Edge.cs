// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An edge of a solid: a curve and the two faces it bounds.</summary>
    public partial class Edge : GeometryObject
    {
        private readonly Curve _curve;
        private readonly Face[] _faces;

        internal Edge(Curve curve, Face face0, Face face1)
        {
            _curve = curve;
            _faces = new[] { face0, face1 };
        }

        public Reference Reference { get; internal set; }

        /// <summary>Stand-in: the references of an edge's ends come from Revit's kernel; none here.</summary>
        public Reference GetEndPointReference(int index) => null;

        public Face GetFace(int index) => _faces[index];

        public Curve AsCurve() => _curve.Clone();

        public double ApproximateLength => _curve.Length;

        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);
    }
}
