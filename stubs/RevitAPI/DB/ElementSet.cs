// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class ElementSet : APIObject, IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public bool Insert(Element item) { if (Contains(item)) return false; _items.Add(item); return true; }
        public bool Contains(Element item) => _items.Contains(item);
        public void Clear() => _items.Clear();
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
