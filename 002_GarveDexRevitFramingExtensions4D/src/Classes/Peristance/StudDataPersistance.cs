/*
 * Defines the extensible storage schema for wall framing stud information, built the same way as
 * the other schemas here: fixed GUID, public access, and a single string-to-string map field
 * exposed through FieldName. GetSchema only reads the registry. GetOrCreateSchema also creates the
 * schema when it is absent. Both hide any exception by returning null, so a null result must be
 * checked before building entities.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Peristance
{
    public static class StudDataPersistance
    {
        /// <summary>
        /// Data already stored in documents is found only through this GUID, so it must stay
        /// unchanged.
        /// </summary>
        private static Guid _schemaGuid = new Guid("811E8FF6-A5B5-4996-9EBC-9D6269A8885E");

        private static string _schemaName = "tools4Revit_StudInfo";

        private static string _documentation =
            "Schema for Wall Framing Studs Information.";

        private static string _fieldName = "StudInfo";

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
            // The map field gets the same documentation text as the schema.
            bound.SetDocumentation(_documentation);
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
                // A null from Lookup means the schema is not yet registered; after CreateSchema
                // finishes, later calls find it here.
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
