// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class DimensionSegmentArray : IEnumerable
    {
        private readonly List<DimensionSegment> _segments = new List<DimensionSegment>();

        public void Append(DimensionSegment segment) => _segments.Add(segment);

        public IEnumerator GetEnumerator() => _segments.GetEnumerator();
    }
}
