// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>The values of one schema's fields; Element.SetEntity stores a copy on the element, GetEntity reads it back; a map field is read as a copy.</summary>
    public partial class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity() { }

        public Entity(Schema schema) { Schema = schema; }

        internal Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (var kv in other._values) _values[kv.Key] = kv.Value;
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public T Get<T>(Field field) => Get<T>(field.FieldName);

        public T Get<T>(string fieldName)
        {
            var field = CheckedField(fieldName);
            if (_values.TryGetValue(field.FieldName, out var value)) return (T)(value is System.Collections.IDictionary map ? Activator.CreateInstance(value.GetType(), map) : value);
            if (field.KeyType != null) return (T)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
            return default(T);
        }

        public void Set<T>(Field field, T value) => Set(field.FieldName, value);

        public void Set<T>(string fieldName, T value)
        {
            var field = CheckedField(fieldName);
            _values[field.FieldName] = field.KeyType != null && value is System.Collections.IDictionary map
                ? Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType), map)
                : value;
        }

        private Field CheckedField(string fieldName)
        {
            if (Schema == null) throw new InvalidOperationException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new ArgumentException("The schema has no field '" + fieldName + "'.");
        }
    }
}
