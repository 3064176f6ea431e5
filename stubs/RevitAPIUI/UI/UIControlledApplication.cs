// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>What the host hands an add-in at its start: the application and the ribbon it builds on.</summary>
    public class UIControlledApplication
    {
        readonly Ribbon _ribbon = new Ribbon();

        public UIControlledApplication(ControlledApplication controlledApplication, AddInId activeAddInId)
        {
            ControlledApplication = controlledApplication;
            ActiveAddInId = activeAddInId;
        }

        public ControlledApplication ControlledApplication { get; }
        public AddInId ActiveAddInId { get; }

        public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        public void CreateRibbonTab(string tabName) => _ribbon.CreateTab(tabName);
        public RibbonPanel CreateRibbonPanel(string panelName) => _ribbon.CreatePanel(Ribbon.AddInsTab, panelName);
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => _ribbon.CreatePanel(tabName, panelName);
        public List<RibbonPanel> GetRibbonPanels() => _ribbon.GetPanels(Ribbon.AddInsTab);
        public List<RibbonPanel> GetRibbonPanels(string tabName) => _ribbon.GetPanels(tabName);

        /// <summary>Stand-in: the tabs created, in order, for the host's listing.</summary>
        public IList<string> GetRibbonTabs() => _ribbon.Tabs;

        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider) => DockablePane.Register(id, title, provider);
    }
}
