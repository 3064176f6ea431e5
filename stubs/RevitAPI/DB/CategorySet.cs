// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class CategorySet : APIObject, IEnumerable
    {
        private readonly List<Category> _items = new List<Category>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public bool Insert(Category item) { if (Contains(item)) return false; _items.Add(item); return true; }
        public bool Contains(Category item) => _items.Exists(c => c.Id == item?.Id);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
