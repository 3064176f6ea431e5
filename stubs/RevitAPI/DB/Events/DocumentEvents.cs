// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    public partial class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public partial class DocumentClosedEventArgs : EventArgs
    {
    }

    /// <summary>What a committed transaction changed in a document.</summary>
    public partial class DocumentChangedEventArgs : EventArgs
    {
        private readonly ICollection<ElementId> _added, _modified, _deleted;

        /// <summary>
        /// Revit builds these arguments itself and add-ins cannot construct them; in this stub the
        /// host passes the document and id collections.
        /// </summary>
        public DocumentChangedEventArgs(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            Document = document;
            _added = added;
            _modified = modified;
            _deleted = deleted;
        }

        public Document GetDocument() => Document;
        private Document Document { get; }
        public ICollection<ElementId> GetAddedElementIds() => _added;
        public ICollection<ElementId> GetModifiedElementIds() => _modified;
        public ICollection<ElementId> GetDeletedElementIds() => _deleted;
    }
}
