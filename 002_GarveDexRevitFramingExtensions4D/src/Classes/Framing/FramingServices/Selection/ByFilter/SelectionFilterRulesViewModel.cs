/*
 * Backs the filter dialog: it lists the stored configurations, shows the active one's rules as an
 * editable filter tree and turns the edited tree into the service's selection filter. The view
 * model copies the ConfigurationsManager list into an observable collection and keeps both in step
 * on create and delete. Edits live only in the tree view model until Save or OK rebuilds a
 * RecursiveFilterSetModel from it. Save writes that model into the active configuration and
 * persists it. OK converts it to an IFilter, hands it to FrameElementSelectionService and closes
 * with DialogResult true.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GarveDex.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using GarveDex.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class SelectionFilterRulesViewModel : BindableBase
    {
        private readonly FrameElementSelectionService _selectionService;
        private readonly ConfigurationsManager _configurationsManager;
        private SelectionFilterRulesConfiguration _activeConfiguration;

        public ObservableCollection<SelectionFilterRulesConfiguration> Configurations { get; set; } =
            new ObservableCollection<SelectionFilterRulesConfiguration>();

        public SelectionFilterRulesConfiguration ActiveConfiguration
        {
            get => _activeConfiguration;
            set
            {
                // IsDeletable depends on the collection count but is only re-announced here, so
                // collection changes must be followed by setting this property.
                SetProperty(ref _activeConfiguration, value);
                OnPropertyChanged(nameof(IsDeletable));
            }
        }

        private RecursiveFilterSetModel FilterRulesModel { get; set; }

        /// <summary>
        /// Holds at most one root filter-set view model; Save and OK read it as element 0.
        /// </summary>
        public ObservableCollection<FilterSetViewModel<Element, Parameter, object>> FilterRulesViewModel { get; set; }
            = new ObservableCollection<FilterSetViewModel<Element, Parameter, object>>();

        public ICommand CancelCommand { get; set; }
        public ICommand SelectConfigurationCommand { get; set; }
        public ICommand CreateConfigurationCommand { get; set; }
        public ICommand DeleteConfigurationCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public ICommand SaveConfigurationCommand { get; set; }

        public bool IsDeletable => Configurations.Count > 1;

        public SelectionFilterRulesViewModel(FrameElementSelectionService selectionService)
        {
            _selectionService = selectionService;
            _configurationsManager = new ConfigurationsManager();
            _configurationsManager.Configurations.ForEach(configuration => Configurations.Add(configuration));

            // ConfigurationsManager always supplies at least one entry, a fresh "Default" when
            // nothing was stored, so the commands below are set up in practice.
            if (!Configurations.Any())
                return;

            ActiveConfiguration = Configurations.First();
            UpdateFilterRulesViewModel();
            InitializeCommands();
        }

        private void UpdateFilterRulesViewModel()
        {
            if (ActiveConfiguration == null)
                return;

            // The tree is built from the stored model, so switching configurations discards
            // unsaved edits to the previous one.
            FilterRulesModel = ActiveConfiguration.FilterRules;
            FilterSetViewModel<Element, Parameter, object> viewModel =
                FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
                    _selectionService.AvailableParameterFilters, FilterRulesModel);

            FilterRulesViewModel.Clear();
            FilterRulesViewModel.Add(viewModel);
        }

        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand<Window>(window => window?.Close());
            CreateConfigurationCommand = new RelayCommand(_ => CreateNewConfiguration());
            DeleteConfigurationCommand = new RelayCommand(_ => DeleteConfiguration());
            OkCommand = new RelayCommand<Window>(SelectElementsUsingDefinedFilterRules);
            SaveConfigurationCommand = new RelayCommand(_ => SaveActiveConfiguration());
            SelectConfigurationCommand = new RelayCommand(_ => UpdateFilterRulesViewModel());
        }

        private void SelectElementsUsingDefinedFilterRules(Window window)
        {
            // Rebuilding from the edited tree means unsaved edits still drive the selection
            // without being persisted.
            FilterRulesModel = RecursiveFilterSetModel.BuildModel(FilterRulesViewModel[0]);

            var availableParameterFilters = _selectionService.AvailableParameterFilters;
            var selectionFilter = FilterRulesModel.BuildFilterFromFilteringRules(availableParameterFilters);
            _selectionService.SelectionFilter = selectionFilter;

            // Setting DialogResult is what makes ShowDialog in the service return true and trigger
            // the selection.
            window.DialogResult = true;
            window?.Close();
        }

        private void SaveActiveConfiguration()
        {
            FilterRulesModel = RecursiveFilterSetModel.BuildModel(FilterRulesViewModel[0]);
            // The rebuilt model must be attached before saving, because the repository stores the
            // configuration object itself.
            ActiveConfiguration.FilterRules = FilterRulesModel;
            _configurationsManager.SaveConfiguration(ActiveConfiguration.Id.ToString());
        }

        private void CreateNewConfiguration()
        {
            GetValue getValueView = new GetValue(true);
            bool? isOkClicked = getValueView.ShowDialog(
                FramingLocalizationUtils.GetString("globalLabelNewConfiguration", ""),
                FramingLocalizationUtils.GetString("globalCaptionConfigurationName", ""),
                string.Empty,
                null,
                null,
                true);

            if (isOkClicked != true)
                return;

            var configurationName = getValueView.UserValue;
            SelectionFilterRulesConfiguration newConfiguration =
                _configurationsManager.AddConfiguration(configurationName);

            // Null means an empty or duplicate name, in which case nothing changes.
            if (newConfiguration == null)
                return;

            // Adding before setting ActiveConfiguration lets the setter re-announce IsDeletable
            // with the new count.
            Configurations.Add(newConfiguration);
            ActiveConfiguration = newConfiguration;
            UpdateFilterRulesViewModel();
        }

        private void DeleteConfiguration()
        {
            // Keeps at least one configuration; with two, deleting one leaves the other active.
            if (Configurations.Count < 2)
                return;

            // The name is captured first because the manager deletes by name after the entry
            // leaves the collection.
            string activeName = ActiveConfiguration.Name;
            if (!Configurations.Remove(ActiveConfiguration))
                return;

            _configurationsManager.DeleteConfiguration(activeName);
            ActiveConfiguration = Configurations.First();
        }
    }
}
