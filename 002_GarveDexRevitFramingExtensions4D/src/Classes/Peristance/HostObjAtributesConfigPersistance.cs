/*
 * Defines the extensible storage schema for framing configuration link data: a fixed GUID, public
 * read and write access, and one map field of string keys to string values named by FieldName.
 * GetSchema only looks the schema up. GetOrCreateSchema builds and registers it on first use. Both
 * return null when the lookup or the build throws, and GetSchema also returns null when the schema
 * is not yet registered, so callers must check for null.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Peristance
{
    public static class HostObjAtributesConfigPersistance
    {
        /// <summary>
        /// Entities already saved in documents are tied to this GUID; a schema under a different
        /// GUID would not read them.
        /// </summary>
        private static Guid _schemaGuid = new Guid("6CEF8D03-1499-48B0-80AD-79542A30C2F6");

        private static string
            _schemaName = "tools4Revit_LinkFramingConfigurations";

        private static string _documentation =
            "Schema for framing configuration linking";

        private static string _fieldName = "LinkInfo";

        public static string FieldName => _fieldName;

        private static Schema CreateSchema()
        {
            var schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("AGAC");
            
            schemaBuilder.SetSchemaName(_schemaName);
            if (_documentation != null)
                schemaBuilder.SetDocumentation(_documentation);
            var bound =
            schemaBuilder.AddMapField(_fieldName,
                typeof(string), typeof(string));
            bound.SetDocumentation(_documentation);
            // Finish registers the schema, so later Lookup calls with the same GUID return it
            // instead of building it again.
            return schemaBuilder.Finish();
        }
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid);
            }
            catch (Exception)
            {
                return null;
            }

        }
        public static Schema GetOrCreateSchema()
        {
            try
            {
                var schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                    schema = CreateSchema();
                return schema;
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
