// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A value of an element under a Definition. The stand-in's parameters are made by the host or tests
    /// (public constructors, Revit has none) and given to an element with Element.AddParameter.
    /// </summary>
    public partial class Parameter : APIObject
    {
        private object _value;

        /// <summary>Stand-in: a built-in parameter, under the name Revit shows for it where the project reads that name.</summary>
        public Parameter(BuiltInParameter parameter, StorageType storageType, object value = null)
            : this(new InternalDefinition(parameter == BuiltInParameter.STRUCTURAL_COPING_DISTANCE ? "Coping Distance" : parameter.ToString(), parameter), storageType, value) { }

        /// <summary>Stand-in: a parameter under a definition (an ExternalDefinition makes it shared).</summary>
        public Parameter(Definition definition, StorageType storageType, object value = null)
        {
            Definition = definition;
            StorageType = storageType;
            _value = value;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public Element Element { get; internal set; }
        public ElementId Id => Definition is InternalDefinition d ? d.Id : ElementId.InvalidElementId;
        public bool IsShared => Definition is ExternalDefinition;
        public Guid GUID => Definition is ExternalDefinition d ? d.GUID : throw new InvalidOperationException("Not a shared parameter.");
        public bool HasValue => _value != null;

        public double AsDouble() => _value is IConvertible c && StorageType == StorageType.Double ? c.ToDouble(CultureInfo.InvariantCulture) : 0.0;
        public int AsInteger() => _value is IConvertible c && StorageType == StorageType.Integer ? c.ToInt32(CultureInfo.InvariantCulture) : 0;
        public string AsString() => StorageType == StorageType.String ? _value as string : null;
        public ElementId AsElementId() => StorageType == StorageType.ElementId ? _value as ElementId ?? ElementId.InvalidElementId : ElementId.InvalidElementId;

        /// <summary>The value as text: numbers in invariant culture, element ids as the element's name.</summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double: return HasValue ? AsDouble().ToString(CultureInfo.InvariantCulture) : null;
                case StorageType.Integer: return HasValue ? AsInteger().ToString(CultureInfo.InvariantCulture) : null;
                case StorageType.String: return AsString();
                case StorageType.ElementId: return Element?.Document?.GetElement(AsElementId())?.Name;
                default: return null;
            }
        }

        public bool Set(double value) => StorageType == StorageType.Double && Assign(value);
        public bool Set(int value) => StorageType == StorageType.Integer && Assign(value);
        public bool Set(string value) => StorageType == StorageType.String && Assign(value);
        public bool Set(ElementId value) => StorageType == StorageType.ElementId && Assign(value);

        /// <summary>A parameter of the same definition and value, for a copy of its element.</summary>
        internal Parameter Copy() => new Parameter(Definition, StorageType, _value) { IsReadOnly = IsReadOnly };

        private bool Assign(object value)
        {
            if (IsReadOnly) return false;
            var old = _value;
            _value = value;
            Element?.Changed(() => _value = old);
            return true;
        }
    }
}
