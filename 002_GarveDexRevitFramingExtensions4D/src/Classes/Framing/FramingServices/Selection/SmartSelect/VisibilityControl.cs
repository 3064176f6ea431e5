/*
 * Hosts the Select & Hide tree as a Revit dockable pane. RegisterDockablePane runs against the
 * controlled application. It fixes the pane id, registers the main view of the shared
 * QuickHideTreeWindow instance, and subscribes to pane visibility changes. Show later configures
 * that same instance through chained calls and toggles it. Closing the pane destroys the instance.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.SmartSelect
{
    using GarveDex.BimTreeCore.UI.QuickHide.Windows;
    using GarveDex.Wpf.Preload;
    using Autodesk.Revit.UI;
    using System;

    public class VisibilityControl
    {
        private UIApplication _uiApp;

        public VisibilityControl(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public void Show()
        {
            // Each chained call returns the window for the next. The window gets its repository
            // path, application, document tree and extra controls before ShowHide runs.
            QuickHideTreeWindow
                .GetInstance()
                .InjectCustomRepositoryPath()
                .SetUIApplication(_uiApp)
                .UpdateDocumentTree()
                .InjectAdditionalUiControls()
                .ShowHide(_uiApp);
            return;
        }

        public static void RegisterDockablePane(UIControlledApplication application)
        {
            try
            {
                Preloader.Load();

                // A fixed GUID gives the pane the same id on every load; the visibility handler
                // compares incoming events against this value.
                QuickHideTreeWindow.PaneId = new DockablePaneId(new Guid("{2297E6A7-F169-4F68-BCE2-FDA4CC33B25D}"));

                application.DockableFrameVisibilityChanged += ApplicationOnDockableFrameVisibilityChanged;

                application.RegisterDockablePane(QuickHideTreeWindow.PaneId, Ac.Mui.Localization.GetString("labelSelectHide", "Select & Hide") ?? "", QuickHideTreeWindow.GetInstance().QuickHideMainView);

                return;
            }
            catch (Exception ex)
            {
                // Failures go to the Revit journal, message then stack trace, instead of
                // propagating, so application startup carries on without the pane.
                application.ControlledApplication.WriteJournalComment(ex.Message, true);
                application.ControlledApplication.WriteJournalComment(ex.StackTrace, true);

                return;
            }
        }

		private static void ApplicationOnDockableFrameVisibilityChanged(object sender, Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs e)
        {
	        try
	        {
		        // Events for other panes are ignored; the null-conditional also keeps null event
		        // args from throwing.
		        if (e?.PaneId == QuickHideTreeWindow.PaneId)
		        {
			        if (!e.DockableFrameShown)
			        {
                        // when closing the pane we should destroy the instance
				        QuickHideTreeWindow.GetInstance().DestroyInstance();
					}
                }
	        }
	        catch
	        {
		        // ignored
	        }
        }
    }
}
