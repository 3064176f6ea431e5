// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        private Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        /// <summary>A copy of the entity of the schema stored on the element, or an invalid entity.</summary>
        public Entity GetEntity(Schema schema) => _entities.TryGetValue(schema.GUID, out var e) ? new Entity(e) : new Entity();

        public void SetEntity(Entity entity)
        {
            var guid = entity.Schema.GUID;
            _entities.TryGetValue(guid, out var old);
            _entities[guid] = new Entity(entity);
            Changed(() => { if (old == null) _entities.Remove(guid); else _entities[guid] = old; });
        }

        /// <summary>Removes the entity of the schema from the element; false where it had none.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (!_entities.TryGetValue(schema.GUID, out var old)) return false;
            _entities.Remove(schema.GUID);
            Changed(() => _entities[schema.GUID] = old);
            return true;
        }
    }
}
