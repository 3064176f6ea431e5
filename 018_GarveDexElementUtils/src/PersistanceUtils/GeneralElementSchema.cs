/*
 * Keeps an object of type T on a Revit element as XML text in one string field of an
 * extensible-storage schema. The schema is built or found from the constructor's guid, name, field
 * name and documentation. GetInfo reads the element's entity and deserializes the field, and
 * SaveInfo serializes the object and writes a new entity.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.ElementUtils.ExtensibleStorageUtils;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Keeps an object of type T on an element, as XML in the one text field of a schema.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        public GeneralElementSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
        {
            SchemaGuid = schemaGuid;
            SchemaName = schemaName;
            Documentation = documentation;
            FieldName = fieldName;
        }

        public Guid SchemaGuid { get; }

        public string SchemaName { get; }

        public string Documentation { get; }

        public string FieldName { get; }

        public Schema GetOrCreateSchema()
        {
            return SchemaUtils.GetOrCreateSchema(SchemaName, SchemaGuid, FieldName, Documentation);
        }

        /// <summary>
        /// The object the element holds, or null.
        /// </summary>
        public T GetInfo(Element element, Schema schema = null)
        {
            // Passing a schema skips the get-or-create lookup. An element holding no entity of
            // this schema yields an invalid entity, which gives null.
            var entity = element?.GetEntity(schema ?? GetOrCreateSchema());
            if (entity == null || !entity.IsValid())
            {
                return null;
            }
            var xml = entity.Get<string>(FieldName);
            // An empty or unset field gives null without deserializing.
            return string.IsNullOrEmpty(xml) ? null : Serializer.DeserializeXml(xml, typeof(T), true) as T;
        }

        public void SaveInfo(Element element, T info)
        {
            // The new entity replaces any entity of this schema that the element held. Setting it
            // changes the document, so it needs an open transaction.
            var entity = new Entity(GetOrCreateSchema());
            entity.Set(FieldName, Serializer.SerializeXml(info));
            element.SetEntity(entity);
        }
    }
}
