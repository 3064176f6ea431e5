// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class ParameterSet : APIObject, IEnumerable
    {
        private readonly List<Parameter> _items = new List<Parameter>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public bool Insert(Parameter item) { if (_items.Contains(item)) return false; _items.Add(item); return true; }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
