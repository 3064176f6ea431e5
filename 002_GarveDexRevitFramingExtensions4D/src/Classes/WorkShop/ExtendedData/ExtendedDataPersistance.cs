using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// Owns the extensible-storage schema that keeps the workshop data of assemblies and their
    /// views: one string-to-string map, a key per kind of data, the data as XML.
    /// </summary>
    public static class ExtendedDataPersistance
    {
        private static readonly Guid _schemaGuid = new Guid("3C2B8E51-6F0A-4D7B-9E43-2A5D1C7B8F60");
        private static readonly string _schemaName = "t4r_WorkshopExtendedData";
        private static readonly string _fieldName = "Info";

        /// <summary>
        /// Registers the schema, so that the data can be written on the elements of any document.
        /// </summary>
        public static void CreateSchema()
        {
            GetOrCreateSchema();
        }

        private static Schema GetOrCreateSchema()
        {
            Schema schema = Schema.Lookup(_schemaGuid);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(_schemaGuid);
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.SetVendorId("NORSATIA");
                builder.SetSchemaName(_schemaName);
                builder.AddMapField(_fieldName, typeof(string), typeof(string));
                schema = builder.Finish();
            }
            return schema;
        }

        /// <summary>
        /// Writes the data as XML under the key; other keys of the element's map stay.
        /// </summary>
        public static void Persist(Element element, string key, object data)
        {
            Schema schema = GetOrCreateSchema();
            Field field = schema.GetField(_fieldName);
            Entity entity = element.GetEntity(schema);
            IDictionary<string, string> map = new Dictionary<string, string>();
            if (entity.IsValid())
            {
                map = entity.Get<IDictionary<string, string>>(field);
            }
            else
            {
                entity = new Entity(schema);
            }
            map[key] = Serializer.SerializeXml(data);
            entity.Set<IDictionary<string, string>>(field, map);
            element.SetEntity(entity);
        }

        /// <summary>
        /// The data kept under the key, or null when the element has none or it does not read.
        /// Reading never registers the schema.
        /// </summary>
        public static T GetPersisted<T>(Element element, string key) where T : class
        {
            try
            {
                Schema schema = element == null ? null : Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    return null;
                }
                Entity entity = element.GetEntity(schema);
                if (!entity.IsValid())
                {
                    return null;
                }
                IDictionary<string, string> map = entity.Get<IDictionary<string, string>>(_fieldName);
                return map.TryGetValue(key, out string xml) ? Serializer.DeserializeXml(xml, typeof(T), true) as T : null;
            }
            catch
            {
                return null;
            }
        }

        public static bool HasPersisted(Element element, string key)
        {
            Schema schema = element == null ? null : Schema.Lookup(_schemaGuid);
            if (schema == null)
            {
                return false;
            }
            Entity entity = element.GetEntity(schema);
            return entity.IsValid() && entity.Get<IDictionary<string, string>>(_fieldName).ContainsKey(key);
        }
    }
}
