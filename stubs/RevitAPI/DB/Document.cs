// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A model: the elements it holds, by id. The host and tests give it elements with Add (a stand-in member);
    /// it records which elements were added, modified and deleted (AddedElementIds, ModifiedElementIds,
    /// DeletedElementIds: stand-in members) so the host can print what a command changed. While a transaction
    /// is open each change is logged with its undo, and a rollback undoes the changes made since its start; while
    /// none is open a change (an element created by the API, changed or deleted) is refused and undone, as Revit refuses it.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private readonly List<(Action Undo, ChangeKind Kind, ElementId Id)> _undoLog = new List<(Action, ChangeKind, ElementId)>();
        private readonly HashSet<ElementId> _added = new HashSet<ElementId>();
        private readonly HashSet<ElementId> _modified = new HashSet<ElementId>();
        private readonly HashSet<ElementId> _deleted = new HashSet<ElementId>();
        private long _nextId = 1;

        /// <summary>Stand-in: a new empty document with the title and path given.</summary>
        public Document(string title = "Project1", string pathName = "")
        {
            Title = title;
            PathName = pathName;
            if (!string.IsNullOrEmpty(pathName))
                Files[pathName] = this;
        }

        /// <summary>Stand-in: the documents made for a file, by its path: what opening that file opens.</summary>
        internal static readonly Dictionary<string, Document> Files = new Dictionary<string, Document>();

        public string Title { get; set; }
        public string PathName { get; set; }
        public bool IsFamilyDocument { get; set; }
        public Settings Settings { get; } = new Settings();

        /// <summary>Stand-in: settable so the host can give the document its application.</summary>
        public Autodesk.Revit.ApplicationServices.Application Application { get; set; }

        /// <summary>Stand-in: settable so the host's model file can choose the units.</summary>
        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        /// <summary>The project information element, made on first use.</summary>
        public ProjectInfo ProjectInformation =>
            Elements.OfType<ProjectInfo>().FirstOrDefault() ?? Insert(new ProjectInfo { Category = Settings.Categories[BuiltInCategory.OST_ProjectInformation] });

        /// <summary>Creates elements in this document.</summary>
        public Autodesk.Revit.Creation.Document Create => _create ?? (_create = new Autodesk.Revit.Creation.Document(this));
        private Autodesk.Revit.Creation.Document _create;

        /// <summary>Stand-in: settable so the host (UIDocument.ActiveView) can give the document its active view.</summary>
        public View ActiveView { get; set; }

        /// <summary>The types and parameters of a family document; null in a project.</summary>
        public FamilyManager FamilyManager => IsFamilyDocument ? _familyManager ?? (_familyManager = new FamilyManager()) : null;
        private FamilyManager _familyManager;

        private readonly Dictionary<ElementTypeGroup, ElementId> _defaultTypes = new Dictionary<ElementTypeGroup, ElementId>();

        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId) =>
            _defaultTypes.TryGetValue(defaultTypeId, out var id) ? id : ElementId.InvalidElementId;

        public void SetDefaultElementTypeId(ElementTypeGroup defaultTypeId, ElementId typeId) => _defaultTypes[defaultTypeId] = typeId;

        /// <summary>Loading a family file is Revit's work: the stand-in loads none and returns false.</summary>
        public bool LoadFamilySymbol(string filename, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            symbol = null;
            return false;
        }

        /// <summary>Loading a family file is Revit's work: the stand-in loads none and returns false.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            return false;
        }

        /// <summary>Regeneration is the host engine's work; the stand-in's elements hold no derived state.</summary>
        public void Regenerate() { }

        /// <summary>True while a transaction (or sub-transaction) of this document is open.</summary>
        public bool IsModifiable => OpenTransactions > 0;

        /// <summary>Stand-in: the elements the document holds, in the order they were added.</summary>
        public IEnumerable<Element> Elements => _elements.Values.OrderBy(e => e.Id.Value);

        /// <summary>Stand-in: ids of the elements added, modified and deleted since the document was given to the run.</summary>
        public ICollection<ElementId> AddedElementIds => _added.ToList();
        public ICollection<ElementId> ModifiedElementIds => _modified.ToList();
        public ICollection<ElementId> DeletedElementIds => _deleted.ToList();

        /// <summary>
        /// Stand-in: gives the document an element. It gets the id asked for when that is free, else the next
        /// free one, and a UniqueId; inside a transaction the addition is recorded as a change.
        /// </summary>
        public T Add<T>(T element, ElementId id = null) where T : Element
        {
            id = Insert(element, id).Id;
            if (IsModifiable)
            {
                _added.Add(id);
                Log(ChangeKind.Added, id, () => { _elements.Remove(id); _added.Remove(id); });
            }
            return element;
        }

        /// <summary>Stand-in: an element that the API creates (Add is how the host and tests load a model); refused while no transaction is open.</summary>
        internal T New<T>(T element) where T : Element
        {
            RefuseOutsideTransaction();
            return Add(element);
        }

        private T Insert<T>(T element, ElementId id = null) where T : Element
        {
            if (id == null || id == ElementId.InvalidElementId || _elements.ContainsKey(id)) id = new ElementId(_nextId);
            _nextId = Math.Max(_nextId, id.Value + 1);
            element.Id = id;
            element.Document = this;
            if (string.IsNullOrEmpty(element.UniqueId)) element.UniqueId = Guid.NewGuid().ToString() + "-" + id.Value.ToString("x8");
            _elements[id] = element;
            return element;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var e) ? e : null;

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        /// <summary>Deletes the element and the elements that depend on it (instances of a deleted type, hosted and nested instances); returns all deleted ids.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var deleted = new List<ElementId>();
            DeleteWithDependents(elementId, deleted);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (var id in elementIds.ToList()) DeleteWithDependents(id, deleted);
            return deleted;
        }

        private void DeleteWithDependents(ElementId id, List<ElementId> deleted)
        {
            if (!_elements.TryGetValue(id, out var element)) return;
            RefuseOutsideTransaction();
            _elements.Remove(id);
            deleted.Add(id);
            if (IsModifiable)
            {
                bool wasAdded = _added.Remove(id), wasModified = _modified.Remove(id);
                if (!wasAdded) _deleted.Add(id);
                Log(ChangeKind.Deleted, id, () =>
                {
                    _elements[id] = element;
                    if (wasAdded) _added.Add(id); else _deleted.Remove(id);
                    if (wasModified) _modified.Add(id);
                });
            }
            foreach (var dependent in _elements.Values.Where(e => e.DependsOn(id)).Select(e => e.Id).ToList())
                DeleteWithDependents(dependent, deleted);
        }

        internal bool Contains(Element element) => element.Id != null && _elements.TryGetValue(element.Id, out var e) && ReferenceEquals(e, element);

        /// <summary>Records a change of an element, with its undo; outside a transaction the change is undone and refused.</summary>
        internal void RecordModified(Element element, Action undo)
        {
            if (!Contains(element)) return;
            if (!IsModifiable) undo();
            RefuseOutsideTransaction();
            var id = element.Id;
            bool isNew = !_added.Contains(id) && _modified.Add(id);
            Log(ChangeKind.Modified, id, () => { undo(); if (isNew) _modified.Remove(id); });
        }

        /// <summary>Revit refuses a change of the model while none of the document's transactions is open.</summary>
        private void RefuseOutsideTransaction()
        {
            if (!IsModifiable) throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException();
        }

        // Transactions: the undo log, and how many transactions are open.
        internal int OpenTransactions { get; set; }
        internal int LogMark => _undoLog.Count;

        internal enum ChangeKind { Added, Modified, Deleted }

        private void Log(ChangeKind kind, ElementId id, Action undo)
        {
            if (IsModifiable) _undoLog.Add((undo, kind, id));
        }

        /// <summary>The ids of the elements added, modified and deleted since the mark.</summary>
        internal (ICollection<ElementId> Added, ICollection<ElementId> Modified, ICollection<ElementId> Deleted) ChangesSince(int mark)
        {
            var changes = _undoLog.Skip(mark).ToList();
            HashSet<ElementId> Of(ChangeKind kind) => new HashSet<ElementId>(changes.Where(c => c.Kind == kind).Select(c => c.Id));
            HashSet<ElementId> added = Of(ChangeKind.Added), modified = Of(ChangeKind.Modified), deleted = Of(ChangeKind.Deleted);
            // an element added (or deleted) in the same span is reported as that alone; one both added and deleted not at all
            return (added.Except(deleted).ToList(), modified.Except(added).Except(deleted).ToList(), deleted.Except(added).ToList());
        }

        /// <summary>
        /// What the host does when a transaction commits: the updaters whose triggers match the changes run
        /// (inside the transaction), then the application's DocumentChanged handlers are told what changed.
        /// </summary>
        internal void Committing(int mark)
        {
            var (added, _, _) = ChangesSince(mark);
            UpdaterRegistry.Run(this, added);
        }

        internal void Committed(int mark)
        {
            var (added, modified, deleted) = ChangesSince(mark);
            if (added.Count + modified.Count + deleted.Count > 0)
                Application?.RaiseDocumentChanged(new Events.DocumentChangedEventArgs(this, added, modified, deleted));
        }

        /// <summary>Undoes every change logged after the mark, newest first.</summary>
        internal void UndoTo(int mark)
        {
            for (int i = _undoLog.Count - 1; i >= mark; i--) _undoLog[i].Undo();
            _undoLog.RemoveRange(mark, _undoLog.Count - mark);
        }

        /// <summary>Forgets the undo log once no transaction or group is open.</summary>
        internal void ForgetLog()
        {
            if (OpenTransactions == 0 && OpenGroups == 0) _undoLog.Clear();
        }

        internal int OpenGroups { get; set; }

        /// <summary>The units the document shows values in, after its DisplayUnitSystem.</summary>
        public Units GetUnits() => new Units(DisplayUnitSystem);

        public void Dispose() { }

        /// <summary>Stand-in: a document of the run has no file to close; it answers that it closed.</summary>
        public bool Close(bool saveModified) => true;

        /// <summary>The parameters that the document binds to categories.</summary>
        public BindingMap ParameterBindings { get; } = new BindingMap();

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        /// <summary>The solid-solid cuts made in this document (SolidSolidCutUtils).</summary>
        internal readonly List<(Element Cut, Element Cutting)> SolidCuts = new List<(Element Cut, Element Cutting)>();

        /// <summary>The void cuts made in this document (InstanceVoidCutUtils).</summary>
        internal readonly List<(Element Cut, Element Cutting)> VoidCuts = new List<(Element Cut, Element Cutting)>();
    }
}
