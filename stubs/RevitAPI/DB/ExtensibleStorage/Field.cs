// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A named field of a schema: a simple value, or a map of key type to value type.</summary>
    public partial class Field
    {
        internal Field(string name, Type valueType, Type keyType)
        {
            FieldName = name;
            ValueType = valueType;
            KeyType = keyType;
        }

        public string FieldName { get; }
        public Type ValueType { get; }
        public Type KeyType { get; }
    }
}
