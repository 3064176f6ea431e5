// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a Document. The stand-in's elements are made by the host or by tests (public constructor,
    /// setters for Category, Location and type, AddParameter: stand-in members that Revit doesn't have) and handed
    /// to the document with Document.Add, which gives them their id.
    /// </summary>
    public class Element : IDisposable
    {
        private List<Parameter> _parameters = new List<Parameter>();
        private string _name = "";
        private Location _location;
        private ElementId _typeId = ElementId.InvalidElementId;

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>False once the element is deleted from its document (or was never added to one).</summary>
        public bool IsValidObject => Document?.GetElement(Id) == this;
        public string UniqueId { get; set; }

        public virtual string Name
        {
            get => _name;
            set { var old = _name; _name = value ?? ""; Changed(() => _name = old); }
        }

        /// <summary>Stand-in: settable so the host can give the element its category.</summary>
        public Category Category { get; set; }

        /// <summary>Stand-in: settable so the host can give the element its location.</summary>
        public Location Location
        {
            get => _location;
            set { _location = value; if (value != null) value.Owner = this; }
        }

        /// <summary>Stand-in: the view that owns this element (view-specific elements), else invalid.</summary>
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        private ElementId _assemblyInstanceId = ElementId.InvalidElementId;

        /// <summary>The assembly the element is a member of (while that assembly is in the document).</summary>
        public ElementId AssemblyInstanceId => Document?.GetElement(_assemblyInstanceId) is AssemblyInstance ? _assemblyInstanceId : ElementId.InvalidElementId;

        internal void SetAssemblyInstanceId(ElementId assemblyId)
        {
            var old = _assemblyInstanceId;
            _assemblyInstanceId = assemblyId;
            Changed(() => _assemblyInstanceId = old);
        }

        public ElementId GetTypeId() => _typeId;

        /// <summary>Stand-in: gives the element its type without recording a change (the host's model file).</summary>
        public void SetTypeId(ElementId typeId) => _typeId = typeId ?? ElementId.InvalidElementId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            var old = _typeId;
            _typeId = typeId;
            Changed(() => _typeId = old);
            return typeId;
        }


        public ParameterSet Parameters
        {
            get { var set = new ParameterSet(); foreach (var p in _parameters) set.Insert(p); return set; }
        }

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        /// <summary>Stand-in: gives the element a parameter (the host's model file, tests).</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId && parameterId != BuiltInParameter.INVALID)
            ?? DerivedParameter(parameterId);

        /// <summary>A read-only built-in parameter whose value Revit derives from the element (its host, its family), or null.</summary>
        internal virtual Parameter DerivedParameter(BuiltInParameter parameterId) => null;

        internal Parameter ReadOnlyParameter(BuiltInParameter parameterId, StorageType storageType, object value) =>
            new Parameter(parameterId, storageType, value) { Element = this, IsReadOnly = true };

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(Definition definition) =>
            _parameters.FirstOrDefault(p => ReferenceEquals(p.Definition, definition))
            ?? _parameters.FirstOrDefault(p => definition is ExternalDefinition ed ? p.IsShared && p.GUID == ed.GUID : p.Definition?.Name == definition?.Name);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition?.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition?.Name == name).ToList();

        /// <summary>Stand-in: the geometry the host or a test gave the element (Revit's engine would compute it).</summary>
        public IList<GeometryObject> Geometry { get; private set; } = new List<GeometryObject>();

        /// <summary>The element's geometry, or null when it has none.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            var objects = GeometryObjects();
            if (objects.Count == 0) return null;
            if (options?.ComputeReferences == true) GiveReferences(objects);
            if (options?.ComputeReferences == true)
                foreach (var solid in objects.OfType<Solid>())
                {
                    foreach (Face face in solid.Faces) face.Reference = face.Reference ?? new Reference(this, face);
                    foreach (Edge edge in solid.Edges) edge.Reference = edge.Reference ?? new Reference(this, edge);
                }
            var geometry = new GeometryElement();
            geometry.Objects.AddRange(objects);
            return geometry;
        }

        internal virtual IList<GeometryObject> GeometryObjects() => Geometry;

        /// <summary>The element's solids, each with the transform that places it in the model (that of a placed type's instance).</summary>
        internal IEnumerable<(Solid Solid, Transform Transform)> GetSolids() =>
            GeometryObjects().SelectMany(g => g is GeometryInstance gi
                    ? gi.GetSymbolGeometry().OfType<Solid>().Select(s => (s, gi.Transform))
                    : g is Solid s ? new[] { (s, Transform.Identity) } : Enumerable.Empty<(Solid, Transform)>())
                .Where(p => p.Item1.Faces.Size > 0);

        /// <summary>The box around the element's solids and its location (its point, or its curve's ends and middle), or null without either.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = new List<XYZ>();
            if (Location is LocationPoint lp && lp.Point != null) points.Add(lp.Point);
            if (Location is LocationCurve lc && lc.Curve != null)
                points.AddRange(new[] { lc.Curve.GetEndPoint(0), lc.Curve.Evaluate(0.5, true), lc.Curve.GetEndPoint(1) });
            foreach (var (solid, transform) in GetSolids())
            {
                var box = solid.GetBoundingBox();
                for (int corner = 0; corner < 8; corner++)
                    points.Add(transform.OfPoint(new XYZ((corner & 1) == 0 ? box.Min.X : box.Max.X, (corner & 2) == 0 ? box.Min.Y : box.Max.Y, (corner & 4) == 0 ? box.Min.Z : box.Max.Z)));
            }
            if (points.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        public virtual void Dispose() { }

        /// <summary>
        /// A copy of the element for a document to take (ElementTransformUtils.CopyElements): same class, name, type,
        /// category, parameters (their own copies), stored entities and geometry, its location moved by the transform.
        /// </summary>
        internal virtual Element CopyWith(Transform transform)
        {
            var copy = (Element)MemberwiseClone();
            copy.Id = ElementId.InvalidElementId;
            copy.Document = null;
            copy.UniqueId = null;
            copy._assemblyInstanceId = ElementId.InvalidElementId;
            copy._parameters = new List<Parameter>();
            foreach (var p in _parameters) copy.AddParameter(p.Copy());
            copy._entities = new Dictionary<Guid, ExtensibleStorage.Entity>(_entities);
            copy.Geometry = new List<GeometryObject>(Geometry);
            copy.Location = _location is LocationPoint lp ? new LocationPoint(transform.OfPoint(lp.Point), lp.Rotation)
                : _location is LocationCurve lc ? new LocationCurve(lc.Curve.CreateTransformed(transform))
                : (Location)null;
            return copy;
        }

        /// <summary>Whether deleting the element with this id deletes this one too (its type, its host, ...).</summary>
        internal virtual bool DependsOn(ElementId id) => _typeId == id;

        /// <summary>Marks the element modified in its document and records how to undo the change.</summary>
        internal void Changed(Action undo) => Document?.RecordModified(this, undo);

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

        /// <summary>The materials of the element's faces; painted ones (which the stand-in has none of) when asked for those.</summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => returnPaintMaterials
            ? new List<ElementId>()
            : GetSolids().SelectMany(s => s.Solid.Faces.Cast<Face>()).Select(f => f.MaterialElementId)
                .Where(id => id != ElementId.InvalidElementId).Distinct().ToList();

        /// <summary>Stand-in: asked to compute references, the geometry's faces and edges get references to this element.</summary>
        private void GiveReferences(IEnumerable<GeometryObject> objects)
        {
            var solids = objects.SelectMany(o => o is GeometryInstance gi ? gi.GetSymbolGeometry().OfType<Solid>() : o is Solid s ? new[] { s } : Enumerable.Empty<Solid>());
            foreach (Solid solid in solids)
            {
                foreach (Face face in solid.Faces) face.Reference = face.Reference ?? new Reference(this, face);
                foreach (Edge edge in solid.Edges) edge.Reference = edge.Reference ?? new Reference(this, edge);
            }
        }

        /// <summary>The phase the element was created in; invalid for an element without phases.</summary>
        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The group the element is a member of; invalid where it is in none.</summary>
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public bool HasPhases() => CreatedPhaseId != ElementId.InvalidElementId;

        /// <summary>Whether the view hides the element or its category.</summary>
        public bool IsHidden(View view) => view.Hides(this);

        public static ChangeType GetChangeTypeElementAddition() => new ChangeType("ElementAddition");

        public static ChangeType GetChangeTypeAny() => new ChangeType("Any");

        /// <summary>The face, edge or other geometry the reference stands for; null for a reference to the whole element.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference?.GeometryObject;
        private bool _pinned;

        public bool Pinned
        {
            get => _pinned;
            set { var old = _pinned; _pinned = value; Changed(() => _pinned = old); }
        }
    }
}
