// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class DimensionSegmentArray : IEnumerable
    {
        private readonly List<DimensionSegment> _items = new List<DimensionSegment>();

        public int Size => _items.Count;

        public DimensionSegment this[int index] => _items[index];

        internal void Append(DimensionSegment segment) => _items.Add(segment);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
