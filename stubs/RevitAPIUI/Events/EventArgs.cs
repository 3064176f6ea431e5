// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(Document document, View previousActiveView, View currentActiveView)
        {
            Document = document;
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
        }

        public Document Document { get; }
        public View PreviousActiveView { get; }
        public View CurrentActiveView { get; }
    }

    public class ViewActivatingEventArgs : EventArgs
    {
        public ViewActivatingEventArgs(View currentActiveView, View newActiveView)
        {
            CurrentActiveView = currentActiveView;
            NewActiveView = newActiveView;
        }

        public View CurrentActiveView { get; }
        public View NewActiveView { get; }
    }

    /// <summary>
    /// This class is empty here, while Revit's IdlingEventArgs also offers SetRaiseWithoutDelay,
    /// which asks for the next Idling event at once and not after a pause.
    /// </summary>
    public class IdlingEventArgs : EventArgs
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        readonly ICollection<ElementId> _selected;

        public SelectionChangedEventArgs(ICollection<ElementId> selected) { _selected = selected; }

        public ICollection<ElementId> GetSelectedElements() => new List<ElementId>(_selected);
    }

    /// <summary>Raised before a dialog shows; a handler may answer it in the user's place.</summary>
    public class DialogBoxShowingEventArgs : EventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId) { DialogId = dialogId; }

        public string DialogId { get; }

        /// <summary>No dialog shows here, so there is nothing to answer.</summary>
        public bool OverrideResult(int resultCode) => true;
    }

    public class TaskDialogShowingEventArgs : DialogBoxShowingEventArgs
    {
        public TaskDialogShowingEventArgs(string dialogId, string message) : base(dialogId) { Message = message; }

        public string Message { get; }
    }

    public class DockableFrameVisibilityChangedEventArgs : EventArgs
    {
        public DockableFrameVisibilityChangedEventArgs(DockablePaneId paneId, bool dockableFrameShown)
        {
            PaneId = paneId;
            DockableFrameShown = dockableFrameShown;
        }

        public DockablePaneId PaneId { get; }
        public bool DockableFrameShown { get; }
    }
}
