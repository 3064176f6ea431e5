// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Collects a schema's name, access and fields; Finish registers the schema.</summary>
    public partial class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();
        private string _name;

        public SchemaBuilder(Guid guid) { _guid = guid; }

        public AccessLevel ReadAccessLevel { get; private set; }
        public AccessLevel WriteAccessLevel { get; private set; }
        public string VendorId { get; private set; }
        public string Documentation { get; private set; }

        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { ReadAccessLevel = level; return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { WriteAccessLevel = level; return this; }
        public SchemaBuilder SetVendorId(string vendorId) { VendorId = vendorId; return this; }
        public SchemaBuilder SetSchemaName(string name) { _name = name; return this; }
        public SchemaBuilder SetDocumentation(string documentation) { Documentation = documentation; return this; }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            var builder = new FieldBuilder(new Field(fieldName, valueType, keyType));
            _fields.Add(builder);
            return builder;
        }

        public Schema Finish() => Schema.Register(new Schema(_guid, _name, _fields.Select(f => f.Field)));
    }
}
