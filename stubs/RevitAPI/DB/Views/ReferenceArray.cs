// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;

        public Reference this[int index] => _items[index];

        public void Append(Reference reference) => _items.Add(reference);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
