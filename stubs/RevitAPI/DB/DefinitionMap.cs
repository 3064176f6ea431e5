// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The definitions of a shared parameter group.</summary>
    public partial class DefinitionMap : APIObject, IEnumerable
    {
        private readonly List<Definition> _items = new List<Definition>();

        internal void Add(Definition definition) => _items.Add(definition);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
