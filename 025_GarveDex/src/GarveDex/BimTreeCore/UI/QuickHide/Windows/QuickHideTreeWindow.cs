/*
 * Keeps the quick-hide tree in a Revit dockable pane in step with the active view and the
 * document. GetInstance returns one shared window. SetUIApplication subscribes four Revit events
 * once, and DestroyInstance unsubscribes them and empties the per-view cache. A static dictionary
 * keyed by primary view id holds one QuickHideRepresenterModel per view. On view activation the
 * outgoing view's model is saved and SetDocument loads the model for the incoming view. Document
 * changes only set a flag, and the Idling handler later rebuilds the models for the open views
 * outside the change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using GarveDex.ModalContentPresenter;
using GarveDex.BimTreeCore.Models.BIM;
using GarveDex.BimTreeCore.Models.Tree;
using GarveDex.BimTreeCore.Persistance.QuickHide;
using GarveDex.BimTreeCore.Services.InitialElementsAndCategoryProviders;
using GarveDex.BimTreeCore.UI.QuickHide.Views;
using GarveDex.BimTreeCore.ViewModels.BIM;
using GarveDex.BimTreeCore.ViewModels.QuickHide;
using GarveDex.BimCore.Data;
using System.Windows;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using Prism.Events;

namespace GarveDex.BimTreeCore.UI.QuickHide.Windows
{
	public class QuickHideTreeWindow
	{
		#region Implementation

        /// <summary>
        /// The model shown in the pane is this view's DataContext. ClearTreeViewSelection and
        /// SaveData read it from there, so SetModel must have assigned it first.
        /// </summary>
        public QuickHideMainView QuickHideMainView { get; set; }

        /// <summary>
        /// Fixed id used to find the pane for IsShown, Show and Hide, and in the PaneExists check.
        /// </summary>
        public static DockablePaneId PaneId = new DockablePaneId(new Guid("{79FCD5EE-ACB2-4707-9F8F-549486C63DAC}"));
		/// <summary>
		/// Created lazily by GetInstance; the event handlers call GetInstance, so they act on this
		/// shared instance.
		/// </summary>
		private static QuickHideTreeWindow _quickHideTreeWindow = null;
        
        /// <summary>
        /// Cache keyed by primary view id. Each SaveData for an id replaces its entry, and only
        /// DestroyInstance empties the whole cache.
        /// </summary>
        public static Dictionary<ElementId, QuickHideRepresenterModel> ViewQuickHideRepresenterModels { get; set; } = new Dictionary<ElementId, QuickHideRepresenterModel>();

        /// <summary>
        /// Only sets the flag; the rebuild happens on the next Idling event while the pane is
        /// shown.
        /// </summary>
        public QuickHideTreeWindow UpdateDocumentTree()
        {
            _updateDocumentTree = true;
            return this;
        }

		public QuickHideTreeWindow()
		{
			// Does nothing while the pane is hidden. Each flag is true only when its id list is
			// non-empty and none of the ids resolves to a View, e.g. adding a wall alone sets
			// addEvent, while adding a view together with a wall does not.
			_updateHandler = (sender, data) => {
				UIApplication UiApp = _application;
				if (UiApp == null || UiApp.GetDockablePane( PaneId )?.IsShown() != true) {
					return;
				}

				Document doc = data.GetDocument();
				var added = data.GetAddedElementIds();
				bool addEvent = !added.Where(w => doc.GetElement(w) is View).Any() && added.Any();
				var deleted = data.GetDeletedElementIds();
				bool deleteEvent = !deleted.Where(w => doc.GetElement(w) is View).Any() && deleted.Any();
				var modified = data.GetModifiedElementIds();
				bool modifiedEvent = !modified.Where(w => doc.GetElement(w) is View).Any() && modified.Any();

				if (_application == null) {
					return;
				}

				// Any qualifying change marks the tree for a rebuild on idle instead of rebuilding
				// inside the change event.
				if (addEvent || deleteEvent || modifiedEvent) {
					_updateDocumentTree = true;
				}
            };

			_viewActivatedHandler = (sender, e) => {
				if (!DockablePane.PaneExists( PaneId )) {
					return;
				}
				UIApplication UiApp = sender as UIApplication;

				if (UiApp == null) {
					return;
				}

				var quickHideTreeWindow = GetInstance();
				if (quickHideTreeWindow != null) {
					ElementId previousViewId = ViewUtils.GetPrimaryViewId( UiApp.ActiveUIDocument , e?.PreviousActiveView?.Id);
					ElementId currentViewId = ViewUtils.GetPrimaryViewId( UiApp.ActiveUIDocument, e?.CurrentActiveView?.Id );
					// The order matters: the selection is cleared, the outgoing model is stored
					// under the previous view's primary id, then the model for the new view is
					// loaded, from the cache when there is one.
					quickHideTreeWindow.ClearTreeViewSelection().SaveData( previousViewId ).SetDocument(UiApp, currentViewId);
					// SaveData ignores a null id, so without a previous view the freshly loaded
					// model is stored under the current id instead.
					if (previousViewId == null) {
						quickHideTreeWindow.ClearTreeViewSelection().SaveData( currentViewId );
					}
				}
			};

			_idlingHandler = (object sender, IdlingEventArgs e) => {
				if (!_updateDocumentTree) {
					return;
				}

				try {
					UIApplication UiApp = _application;
					// If the active view is in temporary hide/isolate mode, the pending rebuild is
					// dropped rather than deferred.
					if (UiApp == null 
						|| UiApp.ActiveUIDocument.ActiveView.IsInTemporaryViewMode( TemporaryViewMode.TemporaryHideIsolate )) 
					{
						_updateDocumentTree = false;
						return;
					}

					// While the pane is hidden the handler returns with the flag still set, so the
					// rebuild waits until the pane is shown.
					if (UiApp.GetDockablePane(PaneId)?.IsShown() != true) {
						return;
					}

					var quickHideTreeWindow = GetInstance();
					ElementId activeViewId = UiApp.ActiveUIDocument.ActiveView.Id;
					ElementId primaryViewId = ViewUtils.GetPrimaryViewId( UiApp.ActiveUIDocument , activeViewId );
					// Each other open view gets a freshly built model (getCached false) that is
					// saved under its primary id; views in temporary hide/isolate mode keep their
					// cached model.
					IEnumerable<UIView> openedViews = UiApp.ActiveUIDocument.GetOpenUIViews().Where( w => w.ViewId != activeViewId );
					foreach (UIView uiView in openedViews) {
						View view = CollectorUtils.GetElement( UiApp.ActiveUIDocument.Document, uiView.ViewId ) as View;
						if (view != null && view.IsInTemporaryViewMode( TemporaryViewMode.TemporaryHideIsolate )) {
							continue;
						}

						ElementId uiViewPrimaryId = ViewUtils.GetPrimaryViewId( UiApp.ActiveUIDocument , view.Id );
						quickHideTreeWindow.SetDocument(UiApp,uiViewPrimaryId, false)
                                             .ClearTreeViewSelection().SaveData( uiViewPrimaryId );
					}

					// The active view is rebuilt last so the pane ends up showing its model; that
					// model is saved on the next view activation.
					if (!(CollectorUtils.GetElement( UiApp.ActiveUIDocument.Document, activeViewId ) as View).IsInTemporaryViewMode( TemporaryViewMode.TemporaryHideIsolate ) && UiApp.ActiveUIDocument.ActiveView.ViewType != ViewType.ProjectBrowser) {
						quickHideTreeWindow.SetDocument(UiApp, primaryViewId, false);
					}

					// The flag is cleared only on success; an exception before this point is
					// caught and leaves it set, so the next Idling event runs the rebuild again.
					_updateDocumentTree = false;
				}
				catch {
				}
			};

			// An empty Revit selection also clears the selection in the tree.
			_selectionChanged = (object sender, SelectionChangedEventArgs e) => {
				if (e.GetSelectedElements().Count() == 0) {
					GetInstance().ClearTreeViewSelection();
				}
			};
		}

		/// <summary>
		/// The shared instance survives this call, so a later SetUIApplication on it subscribes the
		/// handlers again.
		/// </summary>
		public void DestroyInstance()
		{
			if (_application != null) {
				_application.Application.DocumentChanged -= _updateHandler;
				_application.SelectionChanged -= _selectionChanged;
				_application.ViewActivated -= _viewActivatedHandler;
				_application.Idling -= _idlingHandler;
				_application = null;
				_taskExecutor = null;
			}
			ViewQuickHideRepresenterModels = new Dictionary<ElementId, QuickHideRepresenterModel>();
		}

		public static QuickHideTreeWindow CreateInstance()
		{
			var quickHideTreeWindow = new QuickHideTreeWindow()
			{
				QuickHideMainView = new QuickHideMainView()
			};

			return quickHideTreeWindow;
		}

		public static QuickHideTreeWindow GetInstance()
		{
			if (_quickHideTreeWindow == null) {
				_quickHideTreeWindow = CreateInstance();
			}

			return _quickHideTreeWindow;
		}

		private UIApplication _application;
		/// <summary>
		/// Static, created in SetUIApplication or lazily in SetDocument, and shared by every model
		/// built there.
		/// </summary>
		private static IExecutor<Action> _taskExecutor = null;
		private EventHandler<DocumentChangedEventArgs> _updateHandler;
		private EventHandler<ViewActivatedEventArgs> _viewActivatedHandler;
        private EventHandler<IdlingEventArgs> _idlingHandler;
		private EventHandler<SelectionChangedEventArgs> _selectionChanged;
        /// <summary>
        /// Set by DocumentChanged and UpdateDocumentTree, consumed by the Idling handler.
        /// </summary>
        private bool _updateDocumentTree;
        /// <summary>
        /// Passed to the settings repository factory of every new model; null unless a caller
        /// assigns it.
        /// </summary>
        public RepositoryPathAndLoadFromLibraryFunc RepositoryOptions;

		/// <summary>
		/// The null guard subscribes the handlers only once; a call with another UIApplication is
		/// ignored until DestroyInstance clears _application.
		/// </summary>
		public QuickHideTreeWindow SetUIApplication( UIApplication uIApplication)
		{
			if ( _application == null) {
				_application = uIApplication;
				_taskExecutor = new ActionExecutor( _application );
				_application.Application.DocumentChanged += _updateHandler;
				_application.SelectionChanged += _selectionChanged;
				_application.ViewActivated += _viewActivatedHandler;
                _application.Idling += _idlingHandler;
			}
			return this;
		}

		public QuickHideTreeWindow ClearTreeViewSelection()
		{
		    ( QuickHideMainView.DataContext as QuickHideRepresenterModel)?.ClearTreeViewSelection();
			return this;
		}

		/// <summary>
		/// A null id does nothing; an existing entry is overwritten with the current DataContext
		/// model.
		/// </summary>
		public QuickHideTreeWindow SaveData(ElementId viewId)
		{
			if (viewId != null) {
				if (ViewQuickHideRepresenterModels.ContainsKey( viewId )) {
					ViewQuickHideRepresenterModels[viewId] = QuickHideMainView.DataContext as QuickHideRepresenterModel;
				} else {
					ViewQuickHideRepresenterModels.Add( viewId, QuickHideMainView.DataContext as QuickHideRepresenterModel );
				}

			}
			return this;
		}

		public QuickHideTreeWindow SetDocument(UIApplication UiApp, ElementId viewId, bool getCached = true)
		{
			// With getCached set and a cached model present, that model is reattached as is.
			// Otherwise a new model is built and the cached one only supplies its checked nodes.
			ViewQuickHideRepresenterModels.TryGetValue( viewId, out var representerModel );
			if (getCached && representerModel != null) {
				QuickHideMainView.SetModel(representerModel);
				representerModel.ParentView = QuickHideMainView;
				return this;
			}

			// The checked nodes of the previous model are taken before it is replaced, so they can
			// be checked again in the new tree.
			List<TreeNodeVM> hiddenNodes = representerModel?.NavigationTreeVM.GetCheckedTreeNodes(true).ToList();

			new ModalContentPresenterHack();

			DocumentContainer document = new DocumentContainer(UiApp, false, true);
			ElementsAndCategories elementsAndCategory = new FromSelectionWithGrouping()
				.Provide( document );

			// When the provider yields nothing, the previous model (possibly null) stays in place.
			if (elementsAndCategory == null) {
				QuickHideMainView.SetModel(representerModel);
				if (representerModel != null) {
					representerModel.ParentView = QuickHideMainView;
				}
				return this;
			}

			try {
				if (_taskExecutor == null) {
					_taskExecutor = new ActionExecutor( UiApp );
				}
			} catch {}

            // Each new model gets its own event aggregator and settings repository factory.
            IEventAggregator eventAggregator = new EventAggregator();
            IQuickHideSettingsRepositoryFactory quickHideSettingsRepositoryFactory = new QuickHideSettingRepositoryFactory(eventAggregator, RepositoryOptions);

            representerModel = new QuickHideRepresenterModel(document , viewId, _taskExecutor, eventAggregator, quickHideSettingsRepositoryFactory )
			{
				AvailableCategories = elementsAndCategory?.AvailableCategories,
				CurrentCategories = elementsAndCategory?.Categories?.ToList()
			};

			QuickHideMainView.SetModel( representerModel );

			// Matching uses Contains, so carrying the checks over relies on how TreeNodeVM
			// compares nodes of the old tree with nodes of the new one.
			representerModel?
				.NavigationTreeVM?
				.GetTreeNodes()
				.Where( w => hiddenNodes != null && hiddenNodes.Contains( w ) )
				.ToList()
				.ForEach( treeNode => treeNode.SetIsChecked( true , disableCheckEntireBranch : true) );

			representerModel.ParentView = QuickHideMainView;

			return this;
		}

		/// <summary>
		/// Toggles the pane. Hiding also calls DestroyInstance, and any exception is written to the
		/// Revit journal.
		/// </summary>
		public void ShowHide( UIApplication UiApp)
		{
			try {
				var dockablePane = UiApp.GetDockablePane( PaneId );
				if (dockablePane.IsShown()) {
					dockablePane.Hide();
                    DestroyInstance();
                }
				else {
					dockablePane.Show();
				}
			}
			catch (Exception e) {
				UiApp?.Application?.WriteJournalComment( e.Message, true );
				UiApp?.Application?.WriteJournalComment( e.StackTrace, true );
			}
		}

        #endregion
    }

    public class RepositoryPathAndLoadFromLibraryFunc
    {
        public string RepositoryPath;
        public Action<string> LoadFromLibrary;
        public Visibility SaveButtonVisibility { get; set; }
}
}
