/*
 * Drives a Revit tree panel that groups the elements of chosen categories by parameters and
 * temporarily hides the elements of checked nodes in the active view. The constructor wires
 * event-aggregator handlers and commands. ViewLoaded creates the tree and property-grid child
 * view-models, collects elements and parameters, and builds the repository manager. When the
 * repository reports a settings change, BindActiveConfig first clears hidden state owned by the
 * "QuickHideTree" source and then rebuilds from the saved categories and grouping parameters.
 * Checking tree nodes triggers debounced work on the task executor that hides the checked elements
 * and their dependents inside one Revit transaction, through the shared TemporaryHideCoordinator.
 */
using Ac.Mui;
using Ac.Mui.Helpers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.BimCore.Comparers;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Element;
using GarveDex.BimCore.Models.Element.Services.Comparers;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.BuiltInParameters;
using GarveDex.BimCore.Services.CategoryProviders;
using GarveDex.BimCore.Services.ElementFilterProviders;
using GarveDex.BimCore.Services.ElementIdProviders;
using GarveDex.BimCore.Services.ElementProviders;
using GarveDex.BimCore.Services.Element;
using GarveDex.BimCore.Services.Family;
using GarveDex.BimCore.Services.FamilyInstances;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.BimCore.Services.Parameters.ParameterValues;
using GarveDex.BimCore.Services.ValueProviders;
using GarveDex.BimTreeCore.Factories.ModelPropertiesColumns;
using GarveDex.BimTreeCore.Models.Categories;
using GarveDex.BimTreeCore.Models.Tree;
using GarveDex.BimTreeCore.Persistance.QuickHide;
using GarveDex.BimTreeCore.Resources;
using GarveDex.BimTreeCore.Services.CategoryProviders;
using GarveDex.BimTreeCore.UI;
using GarveDex.BimTreeCore.UI.Categories;
using GarveDex.BimTreeCore.UI.Events;
using GarveDex.BimTreeCore.UI.Grouping;
using GarveDex.BimTreeCore.UI.TreeOrganizerViews;
using GarveDex.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using GarveDex.BimTreeCore.ViewModels.QuickHide;
using GarveDex.Common.Excecutors.Debouncers;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Model;
using GarveDex.Common.ValueProviders.InstanceProviders;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.Units.SharedParameters;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Utilities;
using GarveDex.Utilities.Comparers;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Helpers;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WinForms = System.Windows.Forms;

namespace GarveDex.BimTreeCore.ViewModels.BIM
{
    public partial class QuickHideRepresenterModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// Source of the Revit documents, the active UI document and the active view used by every
        /// collection and transaction below.
        /// </summary>
        private readonly DocumentContainer _docH;

        /// <summary>
        /// Element collection and visibility checks use this view id, while hide transactions act
        /// on whatever view is active when they run.
        /// </summary>
        private ElementId _viewId;
        /// <summary>
        /// Every Revit model change and selection in this class is wrapped in an action passed to
        /// this executor rather than run inline.
        /// </summary>
        private IExecutor<Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        public System.Windows.Controls.Page ParentView { get; set; }
        /// <summary>
        /// Builds a repository manager from a category list; used by InitializeRepositoryManager
        /// with the current categories.
        /// </summary>
        private IFactory<RepositoryManager<QuickHideSettings>, List<BuiltInCategory>> _repositoryManagerProvider;
        private RepositoryManager<QuickHideSettings> _repository;
        public RepositoryManager<QuickHideSettings> Repository
        {
            get { return _repository; }
            set { SetProperty(ref _repository, value, nameof(Repository)); }
        }
        private IIBimElementsByCategoriesProvider _elementsProviderByCategories;
        /// <summary>
        /// Produces the key used to keep one representative element per key when parameters are
        /// collected.
        /// </summary>
        private IIBimElementUniqueGuidProvider _elementUniqueGuidProvider;
        private QuickHideTreeViewModel _navigationTreeVM;
        private ModelPropertiesViewModel _modelPropertiesVM;
        private List<BuiltInCategory> _currentCategories;
        /// <summary>
        /// Filled as a materialized list by CollectElements; tree handlers filter it with
        /// TreeNodeVM.Belongs.
        /// </summary>
        private IEnumerable<IBimElement> _allElements;
        private IEnumerable<IParamInfo> _allParameters;
        public ICommand ConfigureTreeCommand { get; private set; }
        public ICommand SelectCategoriesCommand { get; private set; }
        public ICommand AddRemoveColumnsCommand { get; private set; }
        /// <summary>
        /// Tags hidden state in the coordinator, so clearing by this source only touches what this
        /// tree hid.
        /// </summary>
        private const string TemporaryHideSourceTree = "QuickHideTree";

        /// <summary>
        /// With the default allStates true the clear asks the coordinator to restore initial state;
        /// false only removes this source's hidden elements.
        /// </summary>
        public void ResetTemporaryHidden(bool allStates = true)
        {
            try
            {
                // The tree view-model is null before ViewLoaded and may have no nodes, so any
                // exception here is swallowed and the clear still runs.
                NavigationTreeVM.TreeNodes[0].IsChecked = false;
            }
            catch (Exception)
            {
            }
            DisableTemporaryHideIsolate(allStates);
        }

        /// <summary>
        /// Resets isolate/hide temporary state for the current active view, created by this tree UI.
        /// </summary>
        private void DisableTemporaryHideIsolateThen(Action continuation)
        {
            try
            {
                // Uses ExecuteThen, not Execute, so the clear bypasses the debouncer and the
                // continuation runs on the executor after the commit or rollback.
                ExecuteThen("Reset temporary hide", v =>
                {
                    TemporaryHideCoordinator
                        .ClearHiddenElementsBySource(v, TemporaryHideSourceTree, restoreInitial: false);
                }, continuation);
            }
            catch
            {
                // silent
            }
        }

        /// <summary>
        /// Required behavior: if there are active isolate/hide states in the active view, explicitly reset them before
        /// applying any structural tree change (re-init).
        /// </summary>
        private void OnTreePossibleChangeClearOrPromptUser()
        {
            // Passes false, so the coordinator is not asked to restore initial state.
            DisableTemporaryHideIsolate(false);
        }

        /// <summary>
        /// Goes through Execute, so the clear is queued on the same debouncer as the hide work from
        /// checked nodes instead of running at once.
        /// </summary>
        private void DisableTemporaryHideIsolate(bool allStates = false)
        {
            try
            {
                Execute("Reset temporary hide", v =>
                {
                    TemporaryHideCoordinator
                        .ClearHiddenElementsBySource(v, TemporaryHideSourceTree, restoreInitial: allStates);
                });
            }
            catch
            {
                // silent
            }
        }

        public QuickHideTreeViewModel NavigationTreeVM
        {
            get { return _navigationTreeVM; }
            set { SetProperty(ref _navigationTreeVM, value, nameof(NavigationTreeVM)); }
        }
        public ModelPropertiesViewModel ModelPropertiesVM
        {
            get { return _modelPropertiesVM; }
            set { SetProperty(ref _modelPropertiesVM, value, nameof(ModelPropertiesVM)); }
        }
        public IEnumerable<Category> AvailableCategories { get; set; }
        public List<BuiltInCategory> CurrentCategories
        {
            get { return _currentCategories; }
            set { SetProperty(ref _currentCategories, value, nameof(CurrentCategories)); }
        }
        public IEnumerable<IBimElement> AllElements
        {
            get { return _allElements; }
            set { SetProperty(ref _allElements, value, nameof(AllElements)); }
        }
        public IEnumerable<IParamInfo> AllParameters
        {
            get { return _allParameters; }
            set { SetProperty(ref _allParameters, value, nameof(AllParameters)); }
        }
        public DocumentContainer DocH
        {
            get { return _docH; }
        }

        /// <summary>
        /// One instance shared by TreeNodeAfterCheckedChanged and Execute, so hide and clear
        /// requests both pass through it.
        /// </summary>
        private Debouncer _treeNodeAfterCheckedEventDebouncer = new Debouncer(400);
        /// <summary>
        /// Settings last bound from the repository or lazily built as a default;
        /// GetCurrentTreeAndSelectedParamsConfiguration updates and returns this same object.
        /// </summary>
        private QuickHideSettings _currentConfiguration;
        // Temporary hide/isolate state shared across helper components.
        public TemporaryHideCoordinator TemporaryHideCoordinator { get; private set; } = new TemporaryHideCoordinator();
        /// <summary>
        /// Child view-models are not created here; NavigationTreeVM and ModelPropertiesVM stay null
        /// until ViewLoaded runs.
        /// </summary>
        public QuickHideRepresenterModel(
            DocumentContainer docH,
            ElementId viewId,
            IExecutor<Action> taskExecutor,
            IEventAggregator eventAggregator,
            IFactory<RepositoryManager<QuickHideSettings>, List<BuiltInCategory>> repositoryManagerProvider)
        {
            _docH = docH;
            _viewId = viewId;
            // Element source bound to all documents' info and the view id given to the
            // constructor; CollectElements calls it with the current categories.
            _elementsProviderByCategories = new ElementsProviderByCategories(
                DocH.AllDocumentsInfo, _viewId,
                new CategoryNotTypeElementsFilterProvider(false));
            _elementUniqueGuidProvider = new CategoryFamilyAssemblyGroupGuidProvider();
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _repositoryManagerProvider = repositoryManagerProvider;
            // Handlers are subscribed on the shared aggregator for the lifetime of this object.
            SubscibeEvents();
            InitCommands();
        }

        private void SubscibeEvents()
        {
            _eventAggregator
               .GetEvent<TreeNodeSelectedEvent<TreeNodeVM>>().Subscribe(TreeNodeChanged);
            _eventAggregator
               .GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Subscribe(TreeNodeExpanded);
            _eventAggregator
               .GetEvent<TreeNodeCheckedEvent<TreeNodeVM>>().Subscribe(TreeNodeChecked);
            _eventAggregator
               .GetEvent<TreeNodeAfterCheckedEvent>().Subscribe(TreeNodeAfterCheckedChanged);
            // A repository selection change is routed to BindActiveConfig, which may receive null.
            _eventAggregator.GetEvent<RepositoryChangedEvent<QuickHideSettings>>().Subscribe(BindActiveConfig);
            _eventAggregator
               .GetEvent<TreeNodeExpandToLevelEvent<TreeNodeVM>>().Subscribe(TreeNodeExpandToLevel);
        }

        private void InitCommands()
        {
            ConfigureTreeCommand = new RelayCommand(ExecuteConfigureTreeCommand, CanExecuteConfigureTreeCommand);
            SelectCategoriesCommand = new RelayCommand(ExecuteSelectCategoriesCommand, CanExecuteSelectCategoriesCommand);
            AddRemoveColumnsCommand = new RelayCommand(ExecuteAddRemoveColumnsCommand, CanExecuteAddRemoveColumnsCommand);
        }

        /// <summary>
        /// A null settings object rebuilds the tree with the present state and shows every
        /// collected parameter as a column, without touching hidden state.
        /// </summary>
        private void BindActiveConfig(QuickHideSettings obj)
        {
            if (obj == null)
            {
                _navigationTreeVM.InitTree();
                ModelPropertiesVM.SelectedParameters = AllParameters?.ToList();
                return;
            }

            // Hidden elements from this source are cleared first, and binding happens in the
            // continuation, so the rebuilt tree never starts over elements the old configuration
            // hid.
            if (TemporaryHideCoordinator.HasHiddenElements(DocH.ActiveView, TemporaryHideSourceTree))
            {
                ExecuteThen("Unhide", view =>
                {
                    TemporaryHideCoordinator.ClearHiddenElementsBySource(view, TemporaryHideSourceTree,
                        restoreInitial: false);
                }, () => { BindActiveConfigCore(obj); });
            }
            else
            {
                BindActiveConfigCore(obj);
            }
        }

        /// <summary>
        /// Categories are copied into a fresh list, so later edits to the field do not alter the
        /// list held by the settings object.
        /// </summary>
        private void BindActiveConfigCore(QuickHideSettings obj)
        {
            _currentConfiguration = obj;
            List<BuiltInCategory> currentCategories = new List<BuiltInCategory>();
            if (!CollectionUtils.IsNullOrEmptyIList(obj.BuiltInCategories))
                currentCategories.AddRange(obj.BuiltInCategories);
            // Written to the field directly, so the CurrentCategories setter and its change
            // notification are bypassed.
            _currentCategories = new List<BuiltInCategory>();
            _currentCategories.AddRange(currentCategories);

            // Order matters: CollectParameters reads the _allElements that CollectElements has
            // just replaced.
            CollectElements();
            CollectParameters();

            List<IParamInfo> lastUsedParameters = new List<IParamInfo>();
            // Guids are resolved against the freshly collected parameters in saved order; unknown
            // ones are dropped, so saved [a, x, b] with x no longer present gives [a, b].
            if (!CollectionUtils.IsNullOrEmptyIList(obj.GroupingParameterGuids))
            {
                foreach (string guid in obj.GroupingParameterGuids)
                {
                    IParamInfo param = AllParameters.FirstOrDefault(x => x.Uid == guid);
                    if (param != null)
                        lastUsedParameters.Add(param);
                }
            }
            // The tree must receive its grouping parameters before InitTree builds its levels.
            _navigationTreeVM.SelectedParameters = lastUsedParameters;
            _navigationTreeVM.InitTree();
            // ManageColumnsEnabled is false while GroupingParameters is assigned and is set back
            // to true right after.
            ModelPropertiesVM.ManageColumnsEnabled = false;
            ModelPropertiesVM.GroupingParameters = lastUsedParameters;
            ModelPropertiesVM.ManageColumnsEnabled = true;
        }

        /// <summary>
        /// Must run before tree events arrive, since the handlers and BindActiveConfig dereference
        /// the child view-models created here; the repository is built last, after elements and
        /// parameters exist.
        /// </summary>
        public override void ViewLoaded()
        {
            NavigationTreeVM = new QuickHideTreeViewModel(DocH, _viewId, _taskExecutor, _eventAggregator);
            ModelPropertiesVM = new ModelPropertiesViewModel(DocH, _taskExecutor, _eventAggregator,
                new ColumnProviderFactory(DocH, _taskExecutor).Construct());
            CollectElements();
            CollectParameters();
            InitializeRepositoryManager();
        }

        private void InitializeRepositoryManager()
        {
            // Unsubscribing first means repeated initialization does not leave earlier save,
            // save-as and rename subscriptions in place.
            UnsubscribeRepositoryManagerEvents();
            Repository = _repositoryManagerProvider.Construct(CurrentCategories.ToList());
            Repository.Init();
            SubscribeRepositoryManagerEvents();
        }

        /// <summary>
        /// Save, save-as and rename all publish the same snapshot from
        /// GetCurrentTreeAndSelectedParamsConfiguration for the repository manager to persist.
        /// </summary>
        private void SaveConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveEvent<QuickHideSettings>>().
                Publish(GetCurrentTreeAndSelectedParamsConfiguration());
        }

        private void SaveAsConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveAsEvent<QuickHideSettings>>().
                Publish(GetCurrentTreeAndSelectedParamsConfiguration());
        }

        private void RenameConfig()
        {
            _eventAggregator.GetEvent<RepositoryRenameEvent<QuickHideSettings>>().
                Publish(GetCurrentTreeAndSelectedParamsConfiguration());
        }

        /// <summary>
        /// Get current tree and selected parameters configuration described by <see cref="QuickHideSettings"/>.
        /// </summary>
        public QuickHideSettings GetCurrentTreeAndSelectedParamsConfiguration()
        {
            // With no bound settings, the first configuration from the default factory for the
            // current categories is used and kept.
            if (_currentConfiguration == null)
            {
                _currentConfiguration = new DefaultQuickHideSettingsFactory(CurrentCategories).Construct().FirstOrDefault();
            }
            // If ModelPropertiesVM or its grouping list is null the exception is swallowed and the
            // configuration is returned with its previous values.
            try
            {
                // Grouping order is preserved, so the saved guid list matches the tree level
                // order.
                _currentConfiguration.GroupingParameterGuids = ModelPropertiesVM.GroupingParameters.Select(group => group.Uid).ToList();
                // Stores the category list reference itself, not a copy.
                _currentConfiguration.BuiltInCategories = _currentCategories;
            }
            catch
            {
                //silent
            }
            return _currentConfiguration;
        }

        private void SubscribeRepositoryManagerEvents()
        {
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().
                Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().
                Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().
                Subscribe(RenameConfig);
        }

        private void UnsubscribeRepositoryManagerEvents()
        {
            try
            {
                _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().
                Unsubscribe(SaveConfig);
                _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().
                    Unsubscribe(SaveAsConfig);
                _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().
                    Unsubscribe(RenameConfig);
            }
            catch
            {
                //silent
            }
        }

        /// <summary>
        /// ToList materializes the result once, so the many Belongs filters later do not re-run the
        /// provider.
        /// </summary>
        private void CollectElements()
        { 
            _allElements = _elementsProviderByCategories.Provide(CurrentCategories)
                .ToList();
        }

        /// <summary>
        /// Parameters are read from representative elements rather than every element. The result
        /// is the first element per key plus the first hosted element per key, merged by UID: A
        /// (key k, no host, UID 1) and B (key k, hosted, UID 2) give [A, B]; if A itself is hosted,
        /// the result is just [A].
        /// </summary>
        private void CollectParameters()
        {
            List<IBimElement> distinctByUID = _allElements
               ?.DistinctByExt(x => _elementUniqueGuidProvider.Provide(x))?.ToList();
            List<IBimElement> distinct = _allElements
                ?.Where(e => HostUtils.GetHost(e.E) != null)
                ?.DistinctByExt(x => _elementUniqueGuidProvider.Provide(x))?.ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(distinct))
            {
                // Removing by UID before adding prevents an element that is both the first per key
                // and hosted from appearing twice.
                distinctByUID.RemoveAll(x => distinct.Any(y => y.UID == x.UID));
                distinctByUID.AddRange(distinct);
            }

            ParamInfoProvider parameterProvider = new ParamInfoProvider(
                 DocH.Doc,
                 parameterProviderFactory: new ParameterValueProviderFactory(),
                 valueComporerFactory: new ParameterValueEqaulityComparerFactory());

            IElementParametersProvider instanceParametersProvider = new ElementInstanceParametersProvider();
            IElementParametersProvider typeParametersProvider = new ElementTypeParametersProvider();
            IElementParametersProvider familyParametersProvider = new FamilyParametersProvider();
            IElementParametersProvider hostParametersProvider = new ElementHostPredefinedParametersProvider();
            // Only instance parameters are requested; useTypeParameters is false.
            ElementsParametersInfoProviderLazy elementsParametersProvider = new ElementsParametersInfoProviderLazy(
                parameterProvider,
                instanceParametersProvider,
                typeParametersProvider,
                familyParametersProvider,
                useInstanceParameters: true,
                useTypeParameters: false);
            // Parameters are made unique by Uid, then ordered by the numeric value of Source, then
            // by name with the alphanumeric comparer; the same ordering is used by OrderParameters
            // and the column dialog.
            AllParameters = elementsParametersProvider
                .Provide(distinctByUID)
                .DistinctByExt(x => x.Uid)
                .OrderBy(x => (int)x.Source).ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

        }

        /// <summary>
        /// Publishes the node's elements as a deferred query, so each consumer that enumerates it
        /// filters AllElements again, then selects the visible ones on the executor.
        /// </summary>
        private void TreeNodeChanged(TreeNodeVM treeNode)
        {
            _eventAggregator
                .GetEvent<TreeNodeSelectedEvent<IEnumerable<IBimElement>>>()
                .Publish(AllElements.Where(x => treeNode.Belongs(x)).Select(x => x));

            _taskExecutor.Execute(() =>
            {
                var elements = AllElements.Where(x => treeNode.Belongs(x)).Select(x => x.E).ToList();
                if (elements.Any())
                {
                    // Visibility is tested against the constructor's view id, while the message
                    // title uses the document's active view name.
                    var visibleElements = ViewUtils.GetElementsVisibleInView(DocH.Doc, _viewId, elements);
                    if (!visibleElements.Any())
                    {
                        WinForms.MessageBox.Show(
                                                Localization.GetString("messageElementsHiddenInActiveViewCanNotBeSelected", "Elements hidden in active view can not be selected"),
                                                 DocH.Doc.ActiveView.Name,
                                                  WinForms.MessageBoxButtons.OK,
                                                   WinForms.MessageBoxIcon.Information);
                        // If none of the node's elements are visible, only the message is shown
                        // and the selection is left unchanged; otherwise only the visible subset
                        // is selected.
                        return;
                    }
                    ViewUtils.ShowAndSelectElements(visibleElements);
                }
            });
        }

        /// <summary>
        /// Each node whose direct children include the changed node (matched by Guid) re-evaluates
        /// its checked state, so parents reflect their children.
        /// </summary>
        private void TreeNodeChecked(TreeNodeVM treeNode)
        {
            if (treeNode != null && _navigationTreeVM != null)
            {
                _navigationTreeVM.GetTreeNodes()
                    .Where(w => w.TreeNodes.Select(s => s.Guid).ToList().Contains(treeNode.Guid))
                    .ToList()
                    .ForEach(node => node.VerifyCheckedState());
            }
        }

        /// <summary>
        /// Expands the whole tree to the level of the node that raised the event.
        /// </summary>
        private void TreeNodeExpandToLevel(TreeNodeVM treeNode)
        {
            if (_navigationTreeVM != null)
            {
                _navigationTreeVM.ExpandToLevel(treeNode.Level);
            }
        }

        /// <summary>
        /// Debounced, then run on the executor: gathers the elements of every node from
        /// GetCheckedTreeNodes(true), adds each element's dependents, and hands the distinct
        /// non-null ids to the coordinator under this tree's source in one transaction.
        /// </summary>
        private void TreeNodeAfterCheckedChanged()
        {
            _treeNodeAfterCheckedEventDebouncer.Debounce(() =>
            {
                if (_navigationTreeVM != null)
                {
                    _taskExecutor.Execute(() =>
                    {
                        var checkedNodes = _navigationTreeVM.GetCheckedTreeNodes(true).ToList();
                        var ids = new List<Element>();
                        foreach (var checkedNode in checkedNodes)
                        {
                            // A deferred query, enumerated twice: once by AddRange and once by the
                            // dependents loop.
                            var elementIds = _allElements.Where(checkedNode.Belongs)
                                .Select(s => s.E);

                            ids.AddRange(elementIds);

                            foreach (Element id in elementIds)
                            {
                                // The Revit API returns ids of all elements dependent on this one
                                // when the filter is null; they are resolved in the element's own
                                // document.
                                IList<ElementId> dependentIds = id.GetDependentElements(null);

                                ids.AddRange(dependentIds.Select(elementId => id.Document.GetElement(elementId)));
                            }
                        }

                        // Checked after the collection work, since the active document can
                        // disappear while the debounced work is pending.
                        if (this.DocH.ActiveUiDocument == null)
                        {
                            return;
                        }
                        Transaction transaction = new Transaction(this.DocH.ActiveUiDocument.Document);
                        transaction.Start("TreeNodeAfterCheckedChanged");
                        try
                        {
                            TemporaryHideCoordinator.SetHiddenElements(
                                DocH.ActiveUiDocument.ActiveView,
                                TemporaryHideSourceTree,
                                ids.Where(x => x != null)
                                    .Select(x => x.Id)
                                    .Distinct());
                            transaction.Commit();
                        }
                        catch
                        {
                            // Any failure rolls back the transaction and the exception is
                            // swallowed, so none of this hide work is committed.
                            transaction.RollBack();
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Run an action in a Revit <see cref="Transaction"/> for the current active view.
        /// </summary>
        public void Execute(string transactionName, Action<View> action)
        {
            // Returns at once when there is no active UI document; the check repeats inside the
            // queued work because the state can change before it runs.
            if (DocH?.ActiveUiDocument == null) return;
            // Uses the same debouncer as the checked-node handler, so a reset and a hide are
            // queued through one instance.
            _treeNodeAfterCheckedEventDebouncer.Debounce(() =>
            {
                _taskExecutor.Execute(() =>
                {
                    if (this.DocH.ActiveUiDocument == null)
                    {
                        return;
                    }
                    Transaction transaction = new Transaction(this.DocH.ActiveUiDocument.Document);
                    transaction.Start(transactionName);
                    try
                    {
                        action.Invoke(this.DocH.ActiveUiDocument.ActiveView);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.RollBack();
                    }
                });
            });
        }
        /// <summary>
        /// Not debounced: the action runs directly on the executor, and the continuation runs after
        /// either commit or rollback, but not when either active-document check returns early.
        /// </summary>
        private void ExecuteThen(string transactionName, Action<View> action, Action continuation)
        {
            if (DocH?.ActiveUiDocument == null) return;
            _taskExecutor.Execute(() =>
            {
                if (this.DocH.ActiveUiDocument == null)
                {
                    return;
                }
                Transaction transaction = new Transaction(this.DocH.ActiveUiDocument.Document);
                transaction.Start(transactionName);
                try
                {
                    action.Invoke(this.DocH.ActiveUiDocument.ActiveView);
                    transaction.Commit();
                }
                catch
                {
                    transaction.RollBack();
                }
                continuation?.Invoke();
            });
        }

        /// <summary>
        /// Builds child levels on demand: a node whose children are all dummy placeholders gets
        /// real children for the grouping parameter stored on the first dummy.
        /// </summary>
        private void TreeNodeExpanded(TreeNodeVM treeNode)
        {
            if (treeNode != null)
            {
                // The Count check is needed because All returns true for an empty child list.
                if (treeNode.TreeNodes.All(x => x.IsDummy) && treeNode.TreeNodes.Count > 0)
                {
                    if (treeNode.TreeNodes[0]?.P != null)
                    {
                        // The node's elements are cached on first expansion, so later expansions
                        // reuse them instead of filtering all elements again.
                        if (treeNode.NodeElements == null)
                        {
                            treeNode.NodeElements = _allElements.Where(treeNode.Belongs).ToList();
                        }
                        AddChildTreeNodes(treeNode, treeNode.TreeNodes[0].P, treeNode.NodeElements.Where(treeNode.Belongs).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Lists the current grouping parameters first, marked selected, followed by the remaining
        /// parameters; on OK the selection becomes the new grouping, is saved, hidden state is
        /// cleared and the tree is rebuilt.
        /// </summary>
        private void ExecuteConfigureTreeCommand(object obj)
        {
            List<DisplayModel<IParamInfo>> availableItems = new List<DisplayModel<IParamInfo>>();
            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                foreach (IParamInfo group in ModelPropertiesVM.GroupingParameters)
                    availableItems.Add(new DisplayModel<IParamInfo>(group.Uid, group.NameSource, group) { IsSelected = true });
                // Parameters already used for grouping are excluded by Equals so none appears
                // twice in the dialog.
                availableItems.AddRange(AllParameters?.Where(x => !ModelPropertiesVM.GroupingParameters.Any(x.Equals)).Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x)) ?? new List<DisplayModel<IParamInfo>>());
            }
            else
            {
                availableItems.AddRange(AllParameters?.Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x)) ?? new List<DisplayModel<IParamInfo>>());
            }
            // OrderParameters is passed to the dialog as its ordering callback.
            SelectItemWithOrderingViewModel<IParamInfo> vm = new SelectItemWithOrderingViewModel<IParamInfo>(availableItems, true, OrderParameters);
            TreeOrganizerMainView view = new TreeOrganizerMainView { DataContext = vm };
            vm.Close += view.CloseView;
            view.OkButton.Content = Localization.GetString("buttonSave", "Save");
            if (view.ShowDialog().GetValueOrDefault())
            {
                var initialSelectedItems = vm.AvailableInitialItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Value).ToList() ?? new List<IParamInfo>();
                var selectedItems = vm.AvailableItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Value).ToList() ?? new List<IParamInfo>();
                var removed = initialSelectedItems.Except(selectedItems, new ParamInfoComaparer()); ;
                var added = vm.AvailableItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Value).ToList() ?? new List<IParamInfo>();
                // The selected items in dialog order become the grouping parameters, and the tree
                // is given the same list.
                ModelPropertiesVM.GroupingParameters = added;
                NavigationTreeVM.SelectedParameters = ModelPropertiesVM.GroupingParameters;
                _repository.ExecuteSaveCommand(new object());
                // The clear goes through the debounced Execute while InitTree runs right away, so
                // the tree is rebuilt before the queued clear has run.
                OnTreePossibleChangeClearOrPromptUser();
                _navigationTreeVM.InitTree();
            }
        }

        /// <summary>
        /// Null or empty input, or any exception while ordering such as a null Value, returns an
        /// empty list.
        /// </summary>
        private List<DisplayModel<IParamInfo>> OrderParameters(List<DisplayModel<IParamInfo>> parameters)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                {
                    return parameters.OrderBy(x => (int)x.Value.Source)
                        .ThenBy(x => x.Value.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                        .ToList();
                }
            }
            catch
            {
                //silently do nothing
            }


            return new List<DisplayModel<IParamInfo>>(); ;
        }

        /// <summary>
        /// Only nodes returned by GetTreeNodes are deselected.
        /// </summary>
        public void ClearTreeViewSelection()
        {
            foreach (TreeNodeVM treeNode in NavigationTreeVM.GetTreeNodes())
            {
                if (treeNode.IsSelected)
                {
                    treeNode.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// This command and the two other CanExecute handlers below always return true, so the
        /// commands are always enabled.
        /// </summary>
        private bool CanExecuteConfigureTreeCommand(object obj) => true;

        /// <summary>
        /// Columns are offered from all parameters except the current grouping ones; a null dialog
        /// result means cancel and leaves the columns unchanged.
        /// </summary>
        private void ExecuteAddRemoveColumnsCommand(object obj)
        {
            List<IParamInfo> availableParameters = AllParameters
                ?.OrderBy(x => (int)x.Source)
                .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                .ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                availableParameters = availableParameters?.FindAll(x => !ModelPropertiesVM.GroupingParameters.Any(pi => pi.Equals(x)));
            }
            List<IParamInfo> selectedParameters = ModelPropertiesVM.SelectedParameters?.ToList();
            List<IParamInfo> items = ParametersSelectItemsShower.Init(availableParameters, selectedParameters).Set(TranslationUtils.GetString("buttonAddRemoveColumns", "Add//Remove Columns")).Show();
            if (items != null)
            {
                ModelPropertiesVM.SelectedParameters = items;
            }
        }
        private bool CanExecuteAddRemoveColumnsCommand(object obj) => true;
        /// <summary>
        /// On OK the new categories replace the field, hidden state from this source is cleared
        /// without restoring initial state, and only then are elements and parameters re-collected,
        /// the configuration saved and the tree rebuilt in the continuation.
        /// </summary>
        private void ExecuteSelectCategoriesCommand(object obj)
        {
            List<CategoryVM> categoryVms = GetAvailableCategoriesForSelectCategory();
            // BuiltInCategory values are passed to the dialog as long ids.
            List<long> currentCategoriesIds = _currentCategories?.Select(bic => (long)bic).ToList();
            CategoriesSelectionWithGroupingViewModel viewModel = CategoriesSelectionWithGroupingViewModel.InitFull(DocH, new CategoriesVMProvider(DocH, new ActiveViewCategoriesProvider(DocH)), currentCategoriesIds, categoryVms);
            var view = new CategoriesWithGroupingSelectMainView(viewModel);
            view.OkButton.Content = Localization.GetString("buttonSave", "Save");
            bool? result = view.ShowDialog();
            if (result.HasValue && result.Value)
            {
                viewModel = (view.DataContext as CategoriesSelectionWithGroupingViewModel);
                _currentCategories = viewModel.SelectedBuiltInCategories;
                view = null;
                DisableTemporaryHideIsolateThen(() =>
                {
                    CollectElements();
                    CollectParameters();
                    // Saving after re-collection means the saved configuration carries the new
                    // categories.
                    _repository.ExecuteSaveCommand(new object());
                    _navigationTreeVM.InitTree();
                });
            }
        }

        /// <summary>
        /// Returns null when no categories are available; otherwise every CategoryVM shares one
        /// element provider bound to the constructor's view id.
        /// </summary>
        private List<CategoryVM> GetAvailableCategoriesForSelectCategory()
        {
            List<CategoryVM> categoryVms = null;
            if (AvailableCategories?.Any() ?? false)
            {
                var elementsByCategoriesProvider = new ElementsProviderByCategories(
                    DocH.AllDocumentsInfo, _viewId,
                    new CategoryNotTypeElementsFilterProvider(false));

                categoryVms = AvailableCategories.Select(c => new CategoryVM()
                {
                    Cat = c,
                    ElementsByCategoriesProvider = elementsByCategoriesProvider
                }).ToList();
            }

            return categoryVms;
        }

        /// <summary>
        /// Unlike the command, this overload changes no state: it hides analytical and annotation
        /// categories and returns either the selection or, on cancel, the given ids cast back to
        /// categories.
        /// </summary>
        public List<BuiltInCategory> ExecuteSelectCategoriesCommand(List<long> currentCategoriesIds)
        {
            List<CategoryVM> categoryVms = GetAvailableCategoriesForSelectCategory();
            CategoriesSelectionWithGroupingViewModel viewModel = CategoriesSelectionWithGroupingViewModel.InitFull(DocH, new CategoriesVMProvider(DocH, new ActiveViewCategoriesProvider(DocH)), currentCategoriesIds, categoryVms);
            viewModel.AnalyticalModelCategoriesVisible = false;
            viewModel.AnnotationCategoriesVisible = false;
            var view = new CategoriesWithGroupingSelectMainView(viewModel);
            view.OkButton.Content = Localization.GetString("buttonSave", "Save");
            bool? result = view.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return ((view.DataContext as CategoriesSelectionWithGroupingViewModel)).SelectedBuiltInCategories;
            }
            return currentCategoriesIds.Select(id => (BuiltInCategory)id).ToList();
        }

        private bool CanExecuteSelectCategoriesCommand(object obj) => true;
    }
}
