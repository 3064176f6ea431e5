// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The parameters bound to categories of a document: the stand-in records each binding by its parameter's name.</summary>
    public partial class BindingMap : APIObject
    {
        private readonly Dictionary<string, Binding> _bindings = new Dictionary<string, Binding>();

        public bool Contains(Definition key) => _bindings.ContainsKey(key.Name);

        public bool Insert(Definition key, Binding item)
        {
            if (_bindings.ContainsKey(key.Name)) return false;
            _bindings.Add(key.Name, item);
            return true;
        }
    }

    public abstract partial class Binding : APIObject
    {
    }

    /// <summary>Binds a parameter to the elements (or types) of its categories.</summary>
    public abstract partial class ElementBinding : Binding
    {
        public CategorySet Categories { get; set; } = new CategorySet();
    }

    public partial class InstanceBinding : ElementBinding
    {
    }
}
