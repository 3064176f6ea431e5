// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Curves joined end to start, open or closed.</summary>
    public partial class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve curve in curves)
                loop.Append(curve);
            return loop;
        }

        public void Append(Curve curve) => _curves.Add(curve.Clone());

        public int NumberOfCurves() => _curves.Count;

        public bool IsOpen() =>
            _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), Line.ShortCurveTolerance);

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
