// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.Revit.UI
{
    public class DockablePaneId
    {
        public DockablePaneId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is DockablePaneId other && other.Guid == Guid;
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(DockablePaneId a, DockablePaneId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(DockablePaneId a, DockablePaneId b) => !(a == b);
    }

    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    /// <remarks>The element is kept in a field of type object, so the type loads where WPF is missing (Mono).</remarks>
    public class DockablePaneProviderData
    {
        object _frameworkElement;

        public FrameworkElement FrameworkElement { get => (FrameworkElement)_frameworkElement; set => _frameworkElement = value; }
    }

    /// <summary>A pane an add-in registered at its start; one set for the session, as Revit has.</summary>
    public class DockablePane
    {
        static readonly Dictionary<DockablePaneId, DockablePane> Registered = new Dictionary<DockablePaneId, DockablePane>();
        bool _shown;

        DockablePane(DockablePaneId id, string title) { Id = id; Title = title; }

        public DockablePaneId Id { get; }
        public string Title { get; }

        public static bool PaneExists(DockablePaneId id) => Registered.ContainsKey(id);

        internal static void Register(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            if (PaneExists(id))
                throw new ArgumentException("A pane with this id is registered already.", nameof(id));
            provider.SetupDockablePane(new DockablePaneProviderData());
            Registered[id] = new DockablePane(id, title);
        }

        internal static DockablePane Get(DockablePaneId id) =>
            Registered.TryGetValue(id, out var pane) ? pane : throw new ArgumentException("No pane with this id is registered.", nameof(id));

        public void Show() { _shown = true; }
        public void Hide() { _shown = false; }
        public bool IsShown() => _shown;
    }
}
