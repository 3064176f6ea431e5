// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The connectors of an MEP element.</summary>
    public partial class ConnectorManager
    {
        public ConnectorSet Connectors { get; } = new ConnectorSet();
    }

    public partial class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _items = new List<Connector>();
        public int Size => _items.Count;
        public void Insert(Connector item) => _items.Add(item);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
