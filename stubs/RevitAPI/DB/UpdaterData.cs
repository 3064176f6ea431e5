// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>What changed in the document, as an updater is told.</summary>
    public partial class UpdaterData
    {
        private readonly ICollection<ElementId> _added, _modified, _deleted;

        public UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            _document = document;
            _added = added;
            _modified = modified;
            _deleted = deleted;
        }

        private readonly Document _document;
        public Document GetDocument() => _document;
        public ICollection<ElementId> GetAddedElementIds() => _added;
        public ICollection<ElementId> GetModifiedElementIds() => _modified;
        public ICollection<ElementId> GetDeletedElementIds() => _deleted;
    }
}
