// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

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

        public bool IsOpen() =>
            _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), Line.ShortCurveTolerance);

        /// <summary>Twice the vector area of the loop (Newell): its direction is the normal the loop runs counterclockwise about.</summary>
        private XYZ AreaVector()
        {
            List<XYZ> points = _curves.SelectMany(c => c.Tessellate().Skip(1)).ToList();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < points.Count; i++)
                sum = sum.Add(points[i].CrossProduct(points[(i + 1) % points.Count]));
            return sum;
        }

        /// <summary>The plane of the loop, its normal the one the loop runs counterclockwise about.</summary>
        public Plane GetPlane()
        {
            XYZ normal = AreaVector().Normalize();
            if (normal.IsZeroLength())
                throw new InvalidOperationException("The curve loop does not define a plane.");
            XYZ origin = _curves[0].GetEndPoint(0);
            if (_curves.Any(c => c.Tessellate().Any(p => Math.Abs(p.Subtract(origin).DotProduct(normal)) > Line.ShortCurveTolerance)))
                throw new InvalidOperationException("The curve loop is not planar.");
            XYZ x = _curves[0].GetEndPoint(1).Subtract(origin);
            return Plane.CreateByOriginAndBasis(origin, x, normal.CrossProduct(x));
        }

        public bool IsCounterclockwise(XYZ normal) => AreaVector().DotProduct(normal) > 0;

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
