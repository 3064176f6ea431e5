// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a Document. The stand-in's elements are made by the host or by tests (public constructor,
    /// setters for Category, Location and type, AddParameter: stand-in members that Revit doesn't have) and handed
    /// to the document with Document.Add, which gives them their id.
    /// </summary>
    public partial class Element : IDisposable
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private string _name = "";
        private Location _location;
        private ElementId _typeId = ElementId.InvalidElementId;

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; set; }
        public bool IsValidObject => Document != null && Document.Contains(this);

        public virtual string Name
        {
            get => _name;
            set { var old = _name; _name = value ?? ""; Changed(() => _name = old); }
        }

        /// <summary>Stand-in: settable so the host can give the element its category.</summary>
        public Category Category { get; set; }

        /// <summary>Stand-in: settable so the host can give the element its location.</summary>
        public Location Location
        {
            get => _location;
            set { _location = value; if (value != null) value.Owner = this; }
        }

        /// <summary>Stand-in: the view that owns this element (view-specific elements), else invalid.</summary>
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public ElementId AssemblyInstanceId { get; set; } = ElementId.InvalidElementId;
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;
        public bool Pinned { get; set; }
        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        public ElementId GetTypeId() => _typeId;

        /// <summary>Stand-in: gives the element its type without recording a change (the host's model file).</summary>
        public void SetTypeId(ElementId typeId) => _typeId = typeId ?? ElementId.InvalidElementId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            var old = _typeId;
            _typeId = typeId;
            Changed(() => _typeId = old);
            return typeId;
        }

        public bool IsValidType(ElementId typeId) => Document?.GetElement(typeId) is ElementType;

        public ParameterSet Parameters
        {
            get { var set = new ParameterSet(); foreach (var p in _parameters) set.Insert(p); return set; }
        }

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        /// <summary>Stand-in: gives the element a parameter (the host's model file, tests).</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId && parameterId != BuiltInParameter.INVALID);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(Definition definition) =>
            _parameters.FirstOrDefault(p => ReferenceEquals(p.Definition, definition))
            ?? _parameters.FirstOrDefault(p => definition is ExternalDefinition ed ? p.IsShared && p.GUID == ed.GUID : p.Definition?.Name == definition?.Name);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition?.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition?.Name == name).ToList();

        public virtual void Dispose() { }

        /// <summary>Whether deleting the element with this id deletes this one too (its type, its host, ...).</summary>
        internal virtual bool DependsOn(ElementId id) => _typeId == id;

        /// <summary>Marks the element modified in its document and records how to undo the change.</summary>
        internal void Changed(Action undo) => Document?.RecordModified(this, undo);
    }
}
