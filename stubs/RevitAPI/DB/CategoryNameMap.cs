// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class CategoryNameMap : APIObject, IEnumerable
    {
        private readonly Dictionary<string, Category> _items = new Dictionary<string, Category>();
        public int Size => _items.Count;
        public bool Insert(string key, Category item) { if (_items.ContainsKey(key)) return false; _items[key] = item; return true; }
        public IEnumerator GetEnumerator() => _items.Values.GetEnumerator();
    }
}
