using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.ElementUtils.ExtensibleStorageUtils
{
    public static class SchemaUtils
    {
        /// <summary>
        /// The schema of the guid, made with one text field where the session has none yet.
        /// </summary>
        public static Schema GetOrCreateSchema(string schemaName, Guid schemaGuid, string fieldName, string documentation)
        {
            var schema = Schema.Lookup(schemaGuid);
            if (schema != null)
            {
                return schema;
            }
            var builder = new SchemaBuilder(schemaGuid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetSchemaName(schemaName);
            builder.SetDocumentation(documentation);
            builder.AddSimpleField(fieldName, typeof(string)).SetDocumentation(documentation);
            return builder.Finish();
        }
    }

    public static class DataStorageUtils
    {
        /// <summary>
        /// The valid entities of the schema that the document's data storages hold.
        /// </summary>
        public static List<Entity> GetSchemaEntities(Document doc, Schema schema)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(DataStorage)).ToElements()
                .Select(storage => storage.GetEntity(schema))
                .Where(entity => entity != null && entity.IsValid())
                .ToList();
        }
    }
}
