// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>The running application as a command sees it: the session and the document that is active.</summary>
    public class UIApplication
    {
        // The active document lives with the session's Application, so every UIApplication made over it sees it.
        static readonly ConditionalWeakTable<Application, StrongBox<UIDocument>> Sessions = new ConditionalWeakTable<Application, StrongBox<UIDocument>>();
        readonly StrongBox<UIDocument> _active;

        public UIApplication(Application application)
        {
            Application = application;
            _active = application == null ? new StrongBox<UIDocument>() : Sessions.GetOrCreateValue(application);
        }

        public Application Application { get; }

        /// <summary>The active document of the session; the host sets it when it opens a model.</summary>
        public UIDocument ActiveUIDocument
        {
            get => _active.Value;
            set => _active.Value = value;
        }

        /// <summary>No window: an empty rectangle.</summary>
        public Rectangle MainWindowExtents => new Rectangle(0, 0, 0, 0);

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;
        public event EventHandler<ViewActivatingEventArgs> ViewActivating;
        public event EventHandler<IdlingEventArgs> Idling;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public DockablePane GetDockablePane(DockablePaneId id) => DockablePane.Get(id);

        /// <summary>Stand-in: the last command posted; Revit would run it once the current command ends.</summary>
        public RevitCommandId PostedCommand { get; private set; }

        public bool CanPostCommand(RevitCommandId commandId) => commandId != null;

        public void PostCommand(RevitCommandId commandId) { PostedCommand = commandId; }
    }
}
