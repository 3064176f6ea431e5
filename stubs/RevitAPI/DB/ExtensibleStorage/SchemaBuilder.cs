// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Collects a schema's fields; Finish registers the schema.</summary>
    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();

        public SchemaBuilder(Guid guid) { _guid = guid; }

        // Access levels, vendor, name and documentation guard and describe data in Revit; the stand-in's schemas are open to all.
        public SchemaBuilder SetReadAccessLevel(AccessLevel level) => this;
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) => this;
        public SchemaBuilder SetVendorId(string vendorId) => this;
        public SchemaBuilder SetDocumentation(string documentation) => this;
        public SchemaBuilder SetSchemaName(string name) => this;

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            var builder = new FieldBuilder(new Field(fieldName, valueType, keyType));
            _fields.Add(builder);
            return builder;
        }

        public Schema Finish() => Schema.Register(new Schema(_guid, _fields.Select(f => f.Field)));

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            var builder = new FieldBuilder(new Field(fieldName, fieldType, null));
            _fields.Add(builder);
            return builder;
        }
    }
}
