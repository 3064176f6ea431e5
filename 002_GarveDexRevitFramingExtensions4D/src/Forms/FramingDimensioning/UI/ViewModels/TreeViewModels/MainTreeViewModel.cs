/*
 * Drives the dimension configuration window. It binds the Save, Cancel and Apply buttons to
 * commands and turns on drag and drop for the list box. For editable tree nodes it also turns it
 * on for the tab control, using DimTabsDragDrip. It adds and removes cloned rule tabs within a
 * limit per category and group. Event aggregator messages link it to TreeViewModel:
 * TreeNodesChangeEvent rebinds nodes, MeasureRuleChangeEvent switches the tab control style, and
 * MeasureOrderChangeEvent gives new tabs their add and remove callbacks. The constructor stores
 * its dependencies and then runs Initialize, so the Setup methods must be called after
 * construction because they reuse the commands it creates. A user proficiency level is loaded from
 * a repository, shown on a button and changed through a selector dialog.
 */
using System;
using System.Linq;
using GarveDex.CommonControls.UI;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Common.UI;
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Ac.WpfControls;
using Prism.Events;
using GarveDex.CommonControls.UI.UserProficiencySettings.Model;
using GarveDex.CommonControls.UI.UserProficiencySettings.View;
using GarveDex.CommonControls.UI.UserProficiencySettings.ViewModel;
using System.Collections.Generic;
using System.Windows.Controls;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.UserProficiencySettings;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Wpf.Extensions;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Common.Excecutors.Implementations;
using System.Windows;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Xaml.Behaviors.Core;
using GarveDex.Wpf.Styles;
using DragDrop = GongSolutions.Wpf.DragDrop.DragDrop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class MainTreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {
        /// <summary>
        /// These limits are checked by AddTab and RemoveTab. They count the rules that share both
        /// Category and GroupId, not all rules.
        /// </summary>
        public const int MaxNumberOfTabs = 77;
        public const int MinNumberOfTabs = 1;

        private TreeViewModel _treeViewModel;
        private IEventAggregator _eventAggregator;
        private IViewInitializer _viewInitializer;
        private DimTabsDragDrip _tabsDragDrop;

        private Action _applyAction;
        private readonly ActionExecutor _applyActionExecutor;

        private Action _modifyDimensionsAction;

        private UserProficiencySettingsModel _userProfciencySettings;
        private XmlFileRepository<UserProficiencySettingsModel> userProfciencyRepository;
        private Button _btnUserProficiency;

        public MainTreeViewModel(
            TreeConfigMainWindow treeView,
            TreeViewModel treeViewModel,
            TreeConfigurationSelectionViewModel configurationSelectionViewModel,
            IViewInitializer viewInitializer,
            IEventAggregator eventAggregator,
            XmlFileRepository<UserProficiencySettingsModel> userProficiencyRepository,
            ActionExecutor applyActionExecutor = null) : base(treeView)
        {
            _treeViewModel = treeViewModel;
            ConfigurationSelectionViewModel = configurationSelectionViewModel;
            _eventAggregator = eventAggregator;
            _viewInitializer = viewInitializer;
            // The handler shares this TreeViewModel and aggregator, so its reorder events reach
            // the same subscribers as the ones this class registers.
            _tabsDragDrop = new DimTabsDragDrip(_treeViewModel, _eventAggregator);

            // This assigns through the property setter, which loads the saved settings at once. It
            // comes before Initialize so CreateUserProficiencyButton sees the loaded value.
            _userProfciencyRepository = userProficiencyRepository;
            _applyActionExecutor = applyActionExecutor;

            Initialize();
        }

        public TreeConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; private set; }

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand SaveCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand ExitViewCommand { get; private set; }

        /// <summary>
        /// The Cancel button becomes an update button bound to OkCommand, and Save is hidden. A
        /// null action leaves the window unchanged.
        /// </summary>
        public void SetupModifyDimensions(Action action)
        {
            if (action == null)
                return;
            
            _modifyDimensionsAction = action;

            View.buttonCancel.Command = OkCommand;
            View.buttonCancel.Content = Localization.GetString("buttonUpdate");

            View.buttonSave.Visibility = Visibility.Hidden;
            View.buttonCancel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the Apply button and binds it to ApplyCommand. Setting an apply action also makes
        /// ShowView open the window modelessly.
        /// </summary>
        public void SetupApplyAction(Action action)
        {
            if (action == null)
                return;

            _applyAction = action;
            View.buttonApply.Visibility = Visibility.Visible;
            View.buttonApply.Content = Localization.GetString("buttonApply");
            View.buttonApply.Command = ApplyCommand;
        }

        /// <summary>
        /// The window is closed with a true result first, so the modify action runs after the
        /// window has gone. Nothing runs if no executor was supplied.
        /// </summary>
        private void ExecuteInsertDimensionCommand(object parameter)
        {
            CloseView(true);
            if (_modifyDimensionsAction != null && _applyActionExecutor != null)
                _applyActionExecutor.Execute(_modifyDimensionsAction);
        }

        /// <summary>
        /// Requires an apply action. When a modify action is also set, it replaces the apply
        /// action.
        /// </summary>
        private void ExecuteApplyCommand(object parameter)
        {
            if (_applyAction != null && _applyActionExecutor != null)
            {
                if (_modifyDimensionsAction != null)
                    _applyActionExecutor.Execute(_modifyDimensionsAction);
                else
                    _applyActionExecutor.Execute(_applyAction);
            }
        }

        private void ExecuteSaveCommand(object parameter)
        {
            SaveConfig();
        }

        private void ExecuteExitViewCommand(object obj)
        {
            CloseView(false);
        }

        /// <summary>
        /// The nodes and their tab callbacks are rebound each time the window is shown.
        /// </summary>
        public override bool ShowView()
        {
            UpdateNodes();
            RevitOwnerWindowHandler.SetOwner(View);
            new CheckComboBox();

            // With an apply action the window is shown modelessly and the result is true right
            // away; closing it then goes through View_Closed. Without one the window is modal, the
            // result comes from ShowDialog, and the window is cleaned up on close.
            if (_applyAction != null)
            {
                View.Show();
                View.Closed += View_Closed;
                ShowResult = true;
            }
            else
            {
                View.Closed += (_, __) => WpfCleanupHelper.CleanupWindow(View);
                ShowResult = View.ShowDialog().Value;
            }

            return ShowResult;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            CloseView(true);
        }

        private void UpdateNodes()
        {
            AssignTabAddRemoveActions();
            View.BindCurrentConfig(_treeViewModel.TreeNodeViewModel);
        }

        /// <summary>
        /// Runs again after each add, remove and order-change event, so tab providers created by
        /// those rebuilds also get the callbacks. Null entries are skipped.
        /// </summary>
        private void AssignTabAddRemoveActions()
        {
            try
            {
                foreach (var nodeProvider in _treeViewModel.TreeNodeViewModel.TreeNodes)
                {
                    foreach (TreeViewTabViewModel tabTreeProvider in nodeProvider.TabsProvider)
                    {
                        if (tabTreeProvider != null)
                        {
                            tabTreeProvider.AddTabAction = new WeakAction<MeasureRule>(AddTab, false);
                            tabTreeProvider.RemoveTabAction = new WeakAction<MeasureRule>(RemoveTab, false);
                        }
                    }
                }
            }
            catch { }
        }

        private void CloseWindow(bool result)
        {
            CloseWindow(result, false);
        }

        /// <summary>
        /// When saveConfig is true the configuration is saved before the result is set and the
        /// window closes. The one-argument overload never saves.
        /// </summary>
        private void CloseWindow(bool result, bool saveConfig)
        {
            if (saveConfig)
                SaveConfig();

            ShowResult = result;
            View.Close();
        }

        /// <summary>
        /// A failed save is shown in an error message box titled with the window title and does not
        /// stop the caller.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                ConfigurationSelectionViewModel.SaveConfigCommand.Execute(null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, View.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void Initialize()
        {
            SubscribeEvents();
            InitializeCommands();
            InitializeView();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Subscribe(UpdateNodes);
        }

        private void InitializeCommands()
        {
            SaveCommand = new RelayCommand(ExecuteSaveCommand);
            OkCommand = new RelayCommand(ExecuteInsertDimensionCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
            ExitViewCommand = new RelayCommand(ExecuteExitViewCommand);
        }

        /// <summary>
        /// The base class Close event is routed to CloseWindow, so a close request sets ShowResult
        /// before the view closes.
        /// </summary>
        private void InitializeView()
        {
            Close += CloseWindow;
            _viewInitializer.InitializeView(View);

            // No custom handler is set on the list box, so it uses the library's default drop
            // behaviour.
            DragDrop.SetIsDragSource(View.listBox, true);
            DragDrop.SetIsDropTarget(View.listBox, true);

            View.listboxHeader.Text = Localization.GetString("labelDimensionLinesByPriority", "Dimension Lines by Priority");
            View.listboxHeader.Visibility = Visibility.Visible;
            View.Title = "Smart Dimensions Configurations";

            InitializeViewCommands();
            // Selecting a tree node arrives as MeasureRuleChangeEvent, which switches the tab
            // control between its editable and read-only modes.
            _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Subscribe(TreeNodeSelectionChanged);
            _eventAggregator.GetEvent<MeasureOrderChangeEvent>().Subscribe(AssignTabAddRemoveActions);

            CreateUserProficiencyButton();
        }

        private void InitializeViewCommands()
        {
            View.buttonSave.Command = SaveCommand;
            View.buttonCancel.Command = ExitViewCommand;
            View.buttonCancel.Visibility = Visibility.Visible;
            View.buttonApply.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// A tab is added only while fewer than MaxNumberOfTabs rules share the rule's Category and
        /// GroupId. With 77 such rules nothing happens. The rule is deep-copied through XML and
        /// keeps the source's display name until FindNewRuleDisplayName adjusts it against the
        /// existing rules.
        /// </summary>
        public void AddTab(MeasureRule rule)
        {
            try
            { 
                if (ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Count(x => x.Category == rule.Category && x.GroupId == rule.GroupId) < MaxNumberOfTabs)
                {	
                    var clonedMeasureRule = ObjectCopier.CloneXML(rule);
                    if (clonedMeasureRule != null)
                    {
                        clonedMeasureRule.DisplayName = rule.DisplayName;

                        RuleTaggingMeasureHelper.FindNewRuleDisplayName(clonedMeasureRule,
                            ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules,
                            MaxNumberOfTabs);

                        // The clone goes into both the configuration model and the selected
                        // wrapper so the two stay in step. The publish, reorder, recolor and
                        // callback steps then repeat the sequence used after a drop.
                        ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Add(clonedMeasureRule);
                        _treeViewModel.SelectedMeasureRule.AddRule(clonedMeasureRule);
                        _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);
                        _treeViewModel.ReorderTabProviders();
                        _treeViewModel.RebindNestedTabColor();
                        AssignTabAddRemoveActions();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Removal happens only while more than MinNumberOfTabs rules share the Category and
        /// GroupId. With a count of 1 the last tab stays.
        /// </summary>
        public void RemoveTab(MeasureRule rule)
        {
            try
            {
                if (ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Count(x => x.Category == rule.Category && x.GroupId == rule.GroupId) > MinNumberOfTabs)
                {
                    ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Remove(rule);
                    _treeViewModel.SelectedMeasureRule.RemoveRule(rule);
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);
                    _treeViewModel.ReorderTabProviders();
                    _treeViewModel.RebindNestedTabColor();
                    AssignTabAddRemoveActions();
                }
            }
            catch { }
        }

        /// <summary>
        /// A node is editable only if it is a MeasureRuleWrapper with at least one inner rule.
        /// Editable nodes get the add/delete style, editable headers and drag and drop through
        /// DimTabsDragDrip. Other nodes get the main style with drag and drop turned off.
        /// </summary>
        private void TreeNodeSelectionChanged(object item)
        {
            try
            {
                bool isEditableTab = item is MeasureRuleWrapper measureRule && measureRule.InnerMeasureRules?.Any() == true;

                if (isEditableTab)
                {
                    _treeViewModel.View.tc.Style = _treeViewModel.View.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;

                    _treeViewModel.View.tc.ItemTemplate = _treeViewModel.View.FindResource("EditableTabHeaderDataTemplate") as DataTemplate;
                    DragDrop.SetIsDragSource(_treeViewModel.View.tc, true);
                    DragDrop.SetIsDropTarget(_treeViewModel.View.tc, true);
                    DragDrop.SetDropHandler(_treeViewModel.View.tc, _tabsDragDrop);
                }
                else
                {
                    _treeViewModel.View.tc.Style = _treeViewModel.View.FindResource("TabControlMainStyle") as Style;
                    DragDrop.SetIsDragSource(_treeViewModel.View.tc, false);
                    DragDrop.SetIsDropTarget(_treeViewModel.View.tc, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Setting the repository also loads the settings from it, replacing any earlier value.
        /// </summary>
        private XmlFileRepository<UserProficiencySettingsModel> _userProfciencyRepository
        {
            get { return userProfciencyRepository; }
            set
            {
                userProfciencyRepository = value;
                _userProfciencySettings = userProfciencyRepository.Load();
            }
        }

        /// <summary>
        /// If nothing was loaded, the button starts at the Proficient level. It is placed in column
        /// 13, row 0 of the view's grid.
        /// </summary>
        private void CreateUserProficiencyButton()
        {
            var panel = View.assViewConfigGrid;

            if (_userProfciencySettings == null)
                _userProfciencySettings =
                    new UserProficiencySettingsModel(UserProficiencyLevel.Proficient);

            _btnUserProficiency = UserProficiencyButtonCreator.CreateUserProficiencyButton(_userProfciencySettings, View);
            _btnUserProficiency.Command = SelectUserProficiencyCommand;

            panel.Children.Add(_btnUserProficiency);
            Grid.SetColumn(_btnUserProficiency, 13);
            Grid.SetRow(_btnUserProficiency, 0);
        }

        public UserProficiencySettingsModel UserProfciencySettings
        {
            get { return _userProfciencySettings; }
        }

        private void UpdateButtonContent()
        {
            _btnUserProficiency.Content = UserProficiencyButtonCreator.GetButtonContentGrid(_userProfciencySettings);
        }

        /// <summary>
        /// Backing store for the lazily created command below; a value set from outside replaces
        /// it.
        /// </summary>
        private ICommand _selectUserProficiencyCommand { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ICommand SelectUserProficiencyCommand
        {
            get
            {
                if (_selectUserProficiencyCommand == null)
                    _selectUserProficiencyCommand = new RelayCommandWithRS(SelectUserProficiencyButtonClicked);
                return _selectUserProficiencyCommand;
            }
            set { _selectUserProficiencyCommand = value; }
        }

        /// <summary>
        /// Only a confirmed dialog changes anything. The chosen level then becomes a new settings
        /// model, and the button is refreshed. The level is saved to the repository and copied to
        /// the global setting. MeasureRuleChangeEvent is then published with the standard or global
        /// rule so subscribers refresh for the new level.
        /// </summary>
        private void SelectUserProficiencyButtonClicked(object param)
        {
            try
            {
                var selectionWindow = new UserProficiencySelectorWindow();
                if (View.Icon != null)
                    selectionWindow.Icon = View.Icon;

                var viewModel = new UserProficiencySettingsViewModel(_userProfciencySettings);
                selectionWindow.DataContext = viewModel;

                if (selectionWindow.ShowDialog().GetValueOrDefault())
                {
                    _userProfciencySettings = new UserProficiencySettingsModel(((UserProficiencySettingsViewModel)selectionWindow.DataContext).SelectedItem.ProficiencyLevel);
                    UpdateButtonContent();
                    _userProfciencyRepository.Save(_userProfciencySettings);
                    GLOBAL_SETTINGS.UserProficiencySmartDimensions = _userProfciencySettings.SelectedLevel;
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRuleStandardOrGlobal);
                }
            }
            catch { }
        }
    }
}
