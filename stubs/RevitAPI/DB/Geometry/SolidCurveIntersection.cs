// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The pieces of a curve inside (or outside) a solid.</summary>
    public partial class SolidCurveIntersection : IEnumerable<Curve>
    {
        internal readonly List<Curve> Segments = new List<Curve>();

        public int SegmentCount => Segments.Count;

        public IEnumerator<Curve> GetEnumerator() => Segments.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
