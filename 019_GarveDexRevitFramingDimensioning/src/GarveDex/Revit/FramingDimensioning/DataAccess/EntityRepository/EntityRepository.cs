/*
 * Stores items of type T on one Revit element through extensible storage. All items sit in one
 * dictionary that maps a Guid key to the item's XML, and that dictionary is itself written as XML.
 * Every read goes through GetMapping, and every write rewrites the whole dictionary through
 * SetMapping, so Save and Delete each read and rewrite the full map. The element and schema are
 * requested from their providers at every call rather than held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.CollectionExtensions;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository
{
    /// <summary>
    /// Items kept on an element of the document, each as XML under its key, in one text field of a schema.
    /// </summary>
    public class EntityRepository<T> : IRepository<T> where T : class
    {
        private readonly IProvider<Element> _elementProvider;
        private readonly IProvider<Schema> _schemaProvider;
        /// <summary>
        /// Gives each item its dictionary key; two items with the same key overwrite each other on
        /// Save.
        /// </summary>
        private readonly Func<T, Guid> _key;

        /// <summary>Items kept in a schema named after their type.</summary>
        public EntityRepository(IProvider<Element> elementProvider, Func<T, Guid> key)
            : this(elementProvider, new SchemaFactory(typeof(T).Name + "Repository"), key)
        {
        }

        public EntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<T, Guid> key)
        {
            _elementProvider = elementProvider;
            _schemaProvider = schemaProvider;
            _key = key;
        }

        /// <summary>
        /// Asks the element provider again on every read, so it follows whatever element the
        /// provider yields at that moment.
        /// </summary>
        protected Document _doc => _elementProvider.Provide().Document;

        /// <summary>
        /// Entries whose Deserialize result is null are dropped, so the list can be shorter than
        /// the stored map.
        /// </summary>
        public List<T> Get() => GetMapping().Values.Select(Deserialize).Where(i => i != null).ToList();

        public Maybe<T> Get(string id)
        {
            // Text that is not a Guid and keys absent from the map both give None; a found entry
            // is wrapped in Some whatever Deserialize returns for it.
            return Guid.TryParse(id, out Guid key) && GetMapping().TryGetValue(key, out string xml) ? Maybe<T>.Some(Deserialize(xml)) : Maybe<T>.None();
        }

        public void Save(T item)
        {
            var mapping = GetMapping();
            // An existing key has its XML replaced: saving twice under one Guid keeps only the
            // last item.
            mapping[_key(item)] = Serializer.SerializeXml(item);
            SetMapping(mapping);
        }

        /// <param name="id">The item's key, as a Guid or its text.</param>
        public virtual void Delete(object id)
        {
            var mapping = GetMapping();
            // A Guid is used as it is; anything else goes through ToString and Guid.Parse, which
            // throws on text that is not a Guid. The map is written back only when a key was
            // actually removed.
            if (mapping.Remove(id is Guid key ? key : Guid.Parse(id.ToString())))
            {
                SetMapping(mapping);
            }
        }

        protected SerializableDictionary<Guid, string> GetMapping()
        {
            Schema schema = _schemaProvider.Provide();
            Entity entity = _elementProvider.Provide().GetEntity(schema);
            // A missing or invalid entity, or an empty field, gives an empty map, so the first
            // Save on a fresh element starts from nothing.
            string xml = entity != null && entity.IsValid() ? entity.Get<string>(SchemaFactory.FieldName) : null;
            return string.IsNullOrEmpty(xml)
                ? new SerializableDictionary<Guid, string>()
                : (SerializableDictionary<Guid, string>)Serializer.DeserializeXml(xml, typeof(SerializableDictionary<Guid, string>), true);
        }

        protected void SetMapping(SerializableDictionary<Guid, string> mapping)
        {
            Schema schema = _schemaProvider.Provide();
            // A new Entity replaces what the element held for this schema, so the complete map
            // must be passed, not only the changes.
            var entity = new Entity(schema);
            entity.Set(SchemaFactory.FieldName, Serializer.SerializeXml(mapping));
            _elementProvider.Provide().SetEntity(entity);
        }

        /// <summary>
        /// The as-cast yields null where the deserialized object is not a T.
        /// </summary>
        private static T Deserialize(string xml) => Serializer.DeserializeXml(xml, typeof(T), true) as T;
    }
}
