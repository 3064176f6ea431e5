/*
 * Drives the rule tree of the tree configuration window. Each MeasureConfigurationChangeEvent
 * rebuilds the nodes from the configuration's rules, one node per category and group id pair plus
 * a final global geometry node, then publishes the flattened rule order. The view's list box
 * selection is bound to SelectedRule, whose setter publishes MeasureRuleChangeEvent through a
 * PropertyChanged handler and rewires the MeasureSettingChanged subscriptions of nested tabs. A
 * MeasureDetailsOrderChangeEvent rebuilds the selected node's tabs in place, and adding nodes to
 * the tree republishes the rule order.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using static GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories.TreeViewTabProviderFactory;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeViewModel : ViewModelFirstBase<CommonControls.UI.TreeConfiguration.TreeConfigMainWindow>
    {
        private readonly TreeViewTabProviderFactory _treeViewTabProviderFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly GarveDex.Common.ValueProviders.Interfaces.IValueProvider<MeasureRule, string> _imagePathProvider;

        private TreeViewNodeProvider _selectedRule;
        private readonly bool _displayFullTextNoteSettings;

        public TreeViewModel(
            CommonControls.UI.TreeConfiguration.TreeConfigMainWindow view,
            TreeViewTabProviderFactory treeViewTabProviderFactory,
            GarveDex.Common.ValueProviders.Interfaces.IValueProvider<MeasureRule, string> imagePathProvider,
            IEventAggregator eventAggregator,
            bool displayFullTextNoteSettings) : base(view)
        {
            _displayFullTextNoteSettings = displayFullTextNoteSettings;
            _treeViewTabProviderFactory = treeViewTabProviderFactory;
            _eventAggregator = eventAggregator;
            _imagePathProvider = imagePathProvider;
            Initialize();
        }

        public TreeViewNodeProvider SelectedRule
        {
            get { return _selectedRule; }
            set
            {
                // A null pushed by the bound list box is ignored, so SelectedRule keeps the last
                // non-null node once one has been chosen.
                if (value != null)
                {
                    _selectedRule = value;
                    OnPropertyChanged("SelectedRule");
                    RebindNestedTabColor(_selectedRule);
                }
            }
        }

        /// <summary>
        /// Acts only when the node's first tab holds a NestedTreeViewTabModel. Each nested tab gets
        /// MeasureSettingChanged(true), and each of its inner measure details has the tab's handler
        /// unsubscribed and then subscribed again, so selecting the same node repeatedly does not
        /// pile up duplicate handlers. A null argument falls back to SelectedRule, and any
        /// exception is swallowed.
        /// </summary>
        public void RebindNestedTabColor(TreeViewNodeProvider selectedRule = null)
        {
            try
            {
                selectedRule = selectedRule ?? SelectedRule;
                // Only the first tab decides whether the node is nested; the loop below still
                // checks each tab's type on its own.
                if((selectedRule?.TabsProvider?.FirstOrDefault()?.Data) is NestedTreeViewTabModel nt)
                {
                    foreach (var item in selectedRule.TabsProvider)
                    {
                        if (item.Data is NestedTreeViewTabModel treeViewTabViewModel)
                        {
                            treeViewTabViewModel.MeasureSettingChanged(true);
                            foreach (var innerItem in treeViewTabViewModel)
                            {
                                if (innerItem.Data is MeasureDetailsViewModel measureDetailsViewModel)
                                {
                                    measureDetailsViewModel.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Unsubscribe(treeViewTabViewModel.MeasureSettingChanged);
                                    measureDetailsViewModel.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(treeViewTabViewModel.MeasureSettingChanged);
                                }
                                if (innerItem.Data is NearestMeasureDetailsViewModel nearestMeasureDetailsViewModel)
                                {
                                    nearestMeasureDetailsViewModel.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Unsubscribe(treeViewTabViewModel.MeasureSettingChanged);
                                    nearestMeasureDetailsViewModel.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(treeViewTabViewModel.MeasureSettingChanged);
                                }
                            }
                        }
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Null when the selected node's data is not a MeasureRuleWrapper; a node must have been
        /// selected first.
        /// </summary>
        public MeasureRuleWrapper SelectedMeasureRule { get { return SelectedRule.Data as MeasureRuleWrapper; } }

        /// <summary>
        /// Returns the raw node data, either a MeasureRuleWrapper or the global geometry wrapper,
        /// which is what MeasureRuleChangeEvent carries.
        /// </summary>
        public object SelectedMeasureRuleStandardOrGlobal { get { return SelectedRule.Data; } }

        public TreeWindowVM TreeNodeViewModel { get; private set; }

        /// <summary>
        /// Rebuilds the nodes, announces the change, then publishes every rule in node order. Nodes
        /// whose data is not a MeasureRuleWrapper contribute an empty list, and any failure while
        /// publishing is swallowed.
        /// </summary>
        private void ChangeMeasureRule(MeasureConfigurationWrapper measureConfiguration)
        {
            UpdateTreeNodes(measureConfiguration.Model);
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Publish();
            try
            {
                _eventAggregator.GetEvent<MeasureRulesOrderChangeEvent>().Publish(
                    TreeNodeViewModel.TreeNodes.SelectMany(node => (node.Data as MeasureRuleWrapper)?.GetRules() ?? new List<MeasureRule>()));
            }
            catch {}
        }

        /// <summary>
        /// The handler is detached from the outgoing collection so it stops reporting order
        /// changes. The nodes are built in a plain list and wrapped at the end, so no Add events
        /// fire during the rebuild.
        /// </summary>
        private void UpdateTreeNodes(MeasureConfiguration configuration)
        {
            TreeNodeViewModel.TreeNodes.CollectionChanged -= TreeNodeOrderChanged;

            var treeNodes = new List<TreeViewNodeProvider>();
            // The key is the category text followed by the group id text, e.g. "A" and 1 give
            // "A1". Groups keep the order in which each key first appears.
            foreach (var ruleGroup in configuration.Rules.GroupBy(x => x.Category.ToString() + x.GroupId.ToString()))
            {
                // Each group is passed as a sequence, so the multi-rule overload builds the node.
                treeNodes.Add(CreateTabProvider(ruleGroup));
            }

            // The global node is created fresh on every rebuild from the configuration's
            // GlobalGeometry, using the factory's dimension types repository.
            var globalGeometryRuleWrapper = new GlobalGeometryRuleWrapper(configuration.GlobalGeometry, _eventAggregator, _treeViewTabProviderFactory._dimensionTypesRepository);
            globalGeometryRuleWrapper.DisplayName = Ac.Mui.Localization.GetString("labelGlobalGeometry");
            globalGeometryRuleWrapper.StandardCuts.HeaderLabel = Ac.Mui.Localization.GetString("labelStandardCuts");
            globalGeometryRuleWrapper.StandardCuts.MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalCutDimension");
            globalGeometryRuleWrapper.NonStandardCuts.HeaderLabel = Ac.Mui.Localization.GetString("labelNonStandardCuts");
            globalGeometryRuleWrapper.NonStandardCuts.MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalCutDimension");
            globalGeometryRuleWrapper.OpeningCuts.HeaderLabel = Ac.Mui.Localization.GetString("labelOpenings");
            globalGeometryRuleWrapper.OpeningCuts.MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalOpeningDimension");
            globalGeometryRuleWrapper.Global.HeaderLabel = Ac.Mui.Localization.GetString("labelGeneral");
            

            // The node and its single "GLOBAL" tab share the same wrapper as data, and the tab is
            // tagged GlobalGeometryView.
            var globalGeometryNode = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("labelGlobalGeometry"), new ObservableCollectionEx<ITreeViewTabProvider> { new TreeViewTabViewModel(null, "GLOBAL") { TAG = "GlobalGeometryView", Data = globalGeometryRuleWrapper } }, "") {Data = globalGeometryRuleWrapper,ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\FramingDimensioning\\UI\\Resources\\Content\\Images\\Group1.png" };
            // Added after all rule groups, so the global geometry node is always last.
            treeNodes.Add(globalGeometryNode);

            // Replacing the collection raises no CollectionChanged, so the handler is attached
            // only after the new nodes are in place.
            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>(treeNodes);
            TreeNodeViewModel.TreeNodes.CollectionChanged += TreeNodeOrderChanged;
        }

        private TreeViewNodeProvider CreateTabProvider(MeasureRule rule)
        {
            var tabsProvider = new ObservableCollectionEx<ITreeViewTabProvider>(_treeViewTabProviderFactory.Create(rule));
            return new TreeViewNodeProvider(rule.Name, tabsProvider, "") { Data = new MeasureRuleWrapper(rule, _displayFullTextNoteSettings), ImageResourceName = _imagePathProvider.Provide(rule) };
        }

        /// <summary>
        /// The node takes its name and image from the group's first rule. Its tabs come from the
        /// factory, and its data wraps the whole group.
        /// </summary>
        private TreeViewNodeProvider CreateTabProvider(IEnumerable<MeasureRule> rules)
        {
            var tabsProvider = new ObservableCollectionEx<ITreeViewTabProvider>(_treeViewTabProviderFactory.CreateTabProviders(rules));
            return new TreeViewNodeProvider(rules.FirstOrDefault().Name, tabsProvider, "") { Data = new MeasureRuleWrapper(rules.ToList(), _displayFullTextNoteSettings), ImageResourceName = _imagePathProvider.Provide(rules.FirstOrDefault()) };
        }

        /// <summary>
        /// This parameterless form is the one subscribed to MeasureDetailsOrderChangeEvent; it
        /// leaves tab 0 untouched.
        /// </summary>
        public void ReorderTabProviders()
        {
            ReorderTabProviders(1);
        }
        /// <summary>
        /// Builds fresh tabs for the selected rules, overwrites existing slots from startFrom
        /// onward, appends any extra tabs and trims the surplus. With 4 old tabs, 3 new ones and
        /// startFrom 1, tab 0 is kept, tabs 1 and 2 are replaced and tab 3 is removed. The bound
        /// collection itself is never replaced.
        /// </summary>
        public void ReorderTabProviders(int startFrom = 1)
        {
            var newTabsProvider = new ObservableCollectionEx<ITreeViewTabProvider>(_treeViewTabProviderFactory.Create(SelectedMeasureRule.GetRules()));

            for (int i = startFrom; i < newTabsProvider.Count; i++)
            {
                if(SelectedRule.TabsProvider.Count > i)
                {
                    SelectedRule.TabsProvider[i] = newTabsProvider[i];
                    continue;
                }
                SelectedRule.TabsProvider.Add(newTabsProvider[i]);
            }

            if (newTabsProvider.Count < SelectedRule.TabsProvider.Count)
            {
                // Removal runs from the end so that the remaining indices stay valid.
                for (int i = SelectedRule.TabsProvider.Count - 1; i >= newTabsProvider.Count; i--)
                {
                    SelectedRule.TabsProvider.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only Add actions republish the flattened rule order; Remove, Move, Replace and Reset are
        /// ignored.
        /// </summary>
        private void TreeNodeOrderChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                _eventAggregator.GetEvent<MeasureRulesOrderChangeEvent>().Publish(
                    TreeNodeViewModel.TreeNodes.SelectMany(node => (node.Data as MeasureRuleWrapper)?.GetRules() ?? new List<MeasureRule>()));
            }
        }

        private void Initialize()
        {
            // Subscriptions and handlers come first. TreeNodes must exist before any configuration
            // arrives, because UpdateTreeNodes detaches its handler from the current collection.
            SubscribeEvents();
            InitializeHandlers();
            InitializeTreeNodes();
            InitializeView();
        }

        private void InitializeTreeNodes()
        {
            TreeNodeViewModel = new TreeWindowVM(null);
            // An empty collection gives the view and UpdateTreeNodes a non-null list before the
            // first configuration event.
            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>();
        }

        private void InitializeHandlers()
        {
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedRule))
                {
                    // Publishes the node's raw data, so listeners receive either a
                    // MeasureRuleWrapper or the global geometry wrapper.
                    if (SelectedRule != null)
                        _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(SelectedMeasureRuleStandardOrGlobal);
                }
            };
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ChangeMeasureRule);
            _eventAggregator.GetEvent<MeasureDetailsOrderChangeEvent>().Subscribe(ReorderTabProviders);
        }

        private void InitializeView()
        {
            InitializeBindings();
        }

        private void InitializeBindings()
        {
            // Binds the list box's SelectedItem to SelectedRule, so selection in the view reaches
            // the setter and its null filtering.
            var selectedItemBinding = new Binding();
            selectedItemBinding.Source = this;
            selectedItemBinding.Path = new System.Windows.PropertyPath(nameof(SelectedRule));

            BindingOperations.SetBinding(View.listBox, System.Windows.Controls.Primitives.Selector.SelectedItemProperty, selectedItemBinding);
        }
    }
}
