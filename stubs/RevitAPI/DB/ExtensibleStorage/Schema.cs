// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A registered layout of data (named fields) that elements can carry; schemas live for the session.</summary>
    public partial class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields;

        internal Schema(Guid guid, IEnumerable<Field> fields)
        {
            GUID = guid;
            _fields = fields.ToList();
        }

        public Guid GUID { get; }

        public static Schema Lookup(Guid guid) => Registered.TryGetValue(guid, out var s) ? s : null;

        internal static Schema Register(Schema schema)
        {
            if (Registered.ContainsKey(schema.GUID)) throw new InvalidOperationException("A schema with this GUID is already registered.");
            return Registered[schema.GUID] = schema;
        }

        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);
    }
}
