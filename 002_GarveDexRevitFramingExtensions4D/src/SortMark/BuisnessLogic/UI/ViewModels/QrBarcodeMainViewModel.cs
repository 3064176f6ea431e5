/*
 * View model for a dialog that edits a saved QR code and barcode marking configuration for one
 * Revit category: the mark parameter, image sizes, marking type, the ordered numbering parts and
 * three element filters. Repository events drive it. Each RepositoryChangedEvent loads a
 * configuration into the editable properties through BindActiveConfig. Save, save-as and rename
 * requests are answered by writing the edited values back into that same configuration object and
 * publishing it. The Ok command stays enabled only while there are no UI errors, at least one
 * numbering part is selected and the repository's current configuration has a file.
 */
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.DTO;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Filtering.Model;
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Revit.FramingExtensions4D.SortMark.UI.Views;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Specialized;
using GarveDex.Wpf.MessageBox.Enums;
using GarveDex.ElementExtentions;
using GarveDex.Common.IO;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Enum;
using GarveDex.Resources;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.DTO;
using GarveDex.Utilities;
using GarveDex.Revit.FramingExtensions4D.SortMark.Utils;
using GarveDex.Wpf.Extensions.Commands;
using GarveDex.CommonControls.UI.GetValueViews.WPF.View.StringView.Validation;
using MessageBoxEx = GarveDex.Wpf.MessageBox.MessageBoxEx;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.Extentions.Elements.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.ViewModels
{
    public class QrBarcodeMainViewModel : ViewModelBaseWithUIValidation
    {
        UiState _uiStatus;
        public UiState UiStatus
        {
            get { return _uiStatus; }
            set { SetProperty(ref _uiStatus, value); }
        }




        /// <summary>
        /// One shared settings instance handed to every selection view model built here, so
        /// toggling LineBreakVisible through MarkingType affects whichever selection list is
        /// current.
        /// </summary>
        QrBarcodeVisibilitySettings _numberingPartsVisibilitySettings = new QrBarcodeVisibilitySettings();

        DocumentContainer _docH;
        public DocumentContainer DocH
        {
            get { return _docH; }
            set { SetProperty(ref _docH, value); }

        }

        private readonly IEventAggregator _eventAggregator;


        /// <summary>
        /// Holds the configuration last delivered by the repository.
        /// GetCurrentSBSortMarkConfiguration edits and returns this same object rather than a copy,
        /// and the property raises no change notification.
        /// </summary>
        QrBarcodeConfiguration _currentConfig;
        public QrBarcodeConfiguration CurrentConfig {
            get => _currentConfig;
            set => _currentConfig = value;
        }

        IParamInfo _initialMarkParameter;
        List<IParamInfo> _availableParameters;

        List<IFilterBy<Element, Parameter, object>> _availableTypeFilters;

        RepositoryManager<QrBarcodeConfiguration> _repository;

        public RepositoryManager<QrBarcodeConfiguration> Repository
        {
            get { return _repository; }
            set { SetProperty(ref _repository, value); }
        }


        DisplayModel<IParamInfo> _markParameter;
        public DisplayModel<IParamInfo> MarkParameter
        {
            get { return _markParameter; }
            set
            {
                SetProperty(ref _markParameter, value);
            }
        }

        ISimpleListSelectionProvider<IParamInfo> _sortMarkParameterProvider;


        /// <summary>
        /// Defaults shown until a configuration is bound, after which BindActiveConfig replaces
        /// both size models with the stored values.
        /// </summary>
        ImageDimensionsViewModel _qrDimensions = new ImageDimensionsViewModel() { W = 200, H = 200 };
        public ImageDimensionsViewModel QrDimensions
        {
            get { return _qrDimensions; }
            set { SetProperty(ref _qrDimensions, value); }
        }

        ImageDimensionsViewModel _barcodeDimensions = new ImageDimensionsViewModel() { W = 600, H = 200 };
        public ImageDimensionsViewModel BarcodeDimensions
        {
            get { return _barcodeDimensions; }
            set { SetProperty(ref _barcodeDimensions, value); }
        }

        /// <summary>
        /// The two marking modes offered to the user; the field below defaults to numbering parts.
        /// </summary>
        List<SmConfigType> _markingTypes = new List<SmConfigType>() { SmConfigType.WithNumberingParts, SmConfigType.WitParameter };
        public List<SmConfigType> MarkingTypes
        {
            get { return _markingTypes; }
            set { SetProperty(ref _markingTypes, value); }
        }


        SmConfigType _markingType = SmConfigType.WithNumberingParts;
        public SmConfigType MarkingType
        {
            get { return _markingType; }
            // The visibility update runs even when SetProperty finds the value unchanged, and is
            // skipped while no selection view model exists. BindActiveConfig therefore builds the
            // selection list before assigning MarkingType so the line-break column is set
            // correctly.
            set
            {
                SetProperty(ref _markingType, value);
                if(_sortMarkSelectionVM != null)
                {
                    // The line-break option is only shown for numbering-part marking; WitParameter
                    // collapses it.
                    _numberingPartsVisibilitySettings.LineBreakVisible = value == SmConfigType.WithNumberingParts ? Visibility.Visible : Visibility.Collapsed;
                    _sortMarkSelectionVM.VisibilityAdditionalSettings = _numberingPartsVisibilitySettings;
                }
            }
        }

        DisplayModel<Category> _category;
        public DisplayModel<Category> Category
        {
            get { return _category;}
            set { SetProperty(ref _category, value); }
        }

        public RelayCommand ChangeMarkParameterCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }



        public RelayCommand CancelCommand { get; private set; }


        ListViewItemSelectionViewModel<NumberingPart<IParamInfo>> _sortMarkSelectionVM;
        public ListViewItemSelectionViewModel<NumberingPart<IParamInfo>> SortMarkSelectionVM
        {
            get { return _sortMarkSelectionVM; }
            set { SetProperty(ref _sortMarkSelectionVM, value); }
        }

        FilteringBy3ViewModel<Element, Parameter, object> _filteringVm;
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
        {
            get { return _filteringVm; }
            set
            {
                _filteringVm = value;
                OnPropertyChanged(nameof(FilteringVM));
            }
        }

        /// <summary>
        /// Property setters called here raise no Ok refresh because the PropertyChanged handler is
        /// attached later in Initialize. MarkParameter stays null when the initial parameter is a
        /// by-config one, until a configuration or the change command supplies a parameter.
        /// </summary>
        public QrBarcodeMainViewModel(DocumentContainer docH, RepositoryManager<QrBarcodeConfiguration> repository, IEventAggregator eventAggregator, Category category, IParamInfo initialMarkParameter, List<IParamInfo> availableParameters, ISimpleListSelectionProvider<IParamInfo> sortMarkParameterProvider, List<IFilterBy<Element, Parameter, object>> availableTypeFilters)
        {
            DocH = docH;
            Repository = repository;
            _eventAggregator = eventAggregator;

            Category = new DisplayModel<Category>(category.Id.ToString(), category.Name, category);

            _initialMarkParameter = initialMarkParameter;
            if (!AdditionalCalculatedParamInfoUtils.IsByConfigParam(initialMarkParameter.Uid))
            {
                MarkParameter = new DisplayModel<IParamInfo>(initialMarkParameter.Uid, initialMarkParameter.NameSource, initialMarkParameter);
            }
            _availableParameters = availableParameters;
            _sortMarkParameterProvider = sortMarkParameterProvider;
            _availableTypeFilters = availableTypeFilters;

            // Commands must exist before events are subscribed, since any incoming configuration
            // raises property changes whose handler calls OkCommand.
            Initialize();
            SubscribeEvents();
        }
        private void Initialize()
        {
            ChangeMarkParameterCommand = new RelayCommand(ExecuteChangeMarkParameterCommand);
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new RelayCommand(ExecuteCloseCommand);

            PropertyChanged += QrBarcodeMainViewModel_PropertyChanged;
        }

        /// <summary>
        /// Every property change, including those forwarded from the selection list, re-queries
        /// CanExecuteOkCommand. Exceptions thrown while refreshing are swallowed.
        /// </summary>
        private void QrBarcodeMainViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                OkCommand.OnCanExecuteChanged();
            }
            catch { }
        }

        /// <summary>
        /// These subscriptions are never removed in the code shown, so this instance keeps
        /// receiving repository events for as long as the aggregator holds it.
        /// </summary>
        void SubscribeEvents()
        {
            _eventAggregator.GetEvent<RepositoryChangedEvent<QrBarcodeConfiguration>>().Subscribe(BindActiveConfig);
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
        }

        /// <summary>
        /// The save, save-as and rename handlers share one pattern: collect the edited
        /// configuration and publish it only if collection succeeded, so a failed collection
        /// publishes nothing.
        /// </summary>
        void SaveConfig()
        {
            var config = GetCurrentSBSortMarkConfiguration();
            if (config != null) _eventAggregator.GetEvent<RepositorySaveEvent<QrBarcodeConfiguration>>().Publish(config);
        }

        void SaveAsConfig()
        {
            var config = GetCurrentSBSortMarkConfiguration();
            if (config != null) _eventAggregator.GetEvent<RepositorySaveAsEvent<QrBarcodeConfiguration>>().Publish(config);
        }

        void RenameConfig()
        {
            var config = GetCurrentSBSortMarkConfiguration();
            if (config != null) _eventAggregator.GetEvent<RepositoryRenameEvent<QrBarcodeConfiguration>>().Publish(config);
        }


        /// <summary>
        /// Runs for each repository change and overwrites every edited value with the stored
        /// configuration, discarding unsaved edits.
        /// </summary>
        void BindActiveConfig(QrBarcodeConfiguration config)
        {
            _currentConfig = config;

            // Falls back to the first available parameter when the stored mark parameter is
            // missing or unknown. If the list is empty, the previous MarkParameter is kept.
            var markParamter = _availableParameters.Find(p => p.Uid == config.MarkParameter?.Guid) ?? _availableParameters.FirstOrDefault();
            if (markParamter != null) { MarkParameter = new DisplayModel<IParamInfo>(markParamter.Uid, markParamter.NameSource, markParamter); }

            QrDimensions = new ImageDimensionsViewModel() { W = config.QrDimensions.W, H = config.QrDimensions.H };
            BarcodeDimensions = new ImageDimensionsViewModel() { W = config.BarcodeDimensions.W, H = config.BarcodeDimensions.H };

            // Must precede the MarkingType assignment; see the MarkingType setter.
            InitSortMarkSelectionVM(config);

            MarkingType = config.Type;

            // A fresh filtering view model is built each time and assigned only after all three
            // slots are filled, so the view sees one complete change.
            FilteringBy3ViewModel<Element, Parameter, object> filteringVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(_availableTypeFilters);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVm.Filter1, config.FilterRules?.Filters?[0]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVm.Filter2, config.FilterRules?.Filters?[1]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVm.Filter3, config.FilterRules?.Filters?[2]);
            FilteringVM = filteringVm;
        }

        /// <summary>
        /// Builds the list of selectable parameters and the selected subset stored in the
        /// configuration. Any exception leaves the previous SortMarkSelectionVM in place.
        /// </summary>
        private void InitSortMarkSelectionVM(QrBarcodeConfiguration config)
        {
            try
            {
                // Image-typed parameters are excluded because they cannot form part of a mark.
                var availableItems = new List<DisplayModel<NumberingPart<IParamInfo>>>(_availableParameters.FindAll(x => x.Type != SpecTypeId.Reference.Image).Select(x => new DisplayModel<NumberingPart<IParamInfo>>(x.Uid, x.NameSource, new NumberingPart<IParamInfo>(x, x.Uid))));
                var selectedItems = new List<DisplayModel<NumberingPart<IParamInfo>>>();

                // Selected items follow the configuration's part order. Parts whose Guid matches
                // no available parameter are dropped silently; for example, stored parts A, B and
                // C with B no longer available give the selection A, C.
                if (!config.SortMarkParts.IsNullOrEmptyIList())
                {
                    foreach(var part in config.SortMarkParts)
                    {
                        var actualAvailableItem = availableItems.Find(x => x.Id == part.Guid);
                        if(actualAvailableItem != null)
                        {
                            // Stored settings are copied onto the same instance that sits in the
                            // available list, so both lists share one edited object per parameter.
                            actualAvailableItem.Value.IsMainCalculatedPart = part.IsMainCalculatedPart;

                            actualAvailableItem.Value.Spaces = part.Spaces;

                            actualAvailableItem.Value.Prefix = part.Prefix;
                            actualAvailableItem.Value.StartNr = part.StartNr;
                            actualAvailableItem.Value.Suffix = part.Suffix;

                            actualAvailableItem.Value.Letters = part.Letters;

                            actualAvailableItem.Value.SplitBy = part.SplitBy;
                            actualAvailableItem.Value.TakeMember = part.TakeMember;
                            actualAvailableItem.Value.TakeSymbols = part.TakeSymbols;
                            actualAvailableItem.Value.RemoveSymbols = part.RemoveSymbols;
                            actualAvailableItem.Value.LineBreak = part.LineBreak;

                            actualAvailableItem.Value.AppendUnits = part.AppendUnits;

                            selectedItems.Add(actualAvailableItem);
                        }
                    }
                }

                // The new view model replaces the old one without detaching the handlers added to
                // the previous instance.
                SortMarkSelectionVM = new ListViewItemSelectionViewModel<NumberingPart<IParamInfo>>(availableItems, selectedItems, true, null, Visibility.Visible)
                {
                    VisibilityAdditionalSettings = _numberingPartsVisibilitySettings,
                };
                // Forwards changes in the selection list and its selected items to the Ok-command
                // refresh, so adding or removing a part re-evaluates Ok.
                SortMarkSelectionVM.PropertyChanged += SortMarkSelectionVM_PropertyChanged;
                SortMarkSelectionVM.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            }
            catch
            {
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            QrBarcodeMainViewModel_PropertyChanged(null, null);
        }

        private void SortMarkSelectionVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            QrBarcodeMainViewModel_PropertyChanged(null, null);
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }

        /// <summary>
        /// async void, as required by the override; exceptions from repository initialisation are
        /// not caught here, and UiStatus then stays at Loading.
        /// </summary>
        public override async void ViewLoaded()
        {
            UiStatus = UiState.Loading;

            await LoadSettings();

            UiStatus = UiState.DefaultState;
        }


        async Task LoadSettings()
        {
            await Repository.Init();
        }

        /// <summary>
        /// Each check must pass in turn. When SortMarkSelectionVM is null the null-conditional
        /// yields null, !null is null, and null == true is false, so Ok stays disabled. With one
        /// selected part, no errors and a current configuration, the result depends only on whether
        /// FileRep is set.
        /// </summary>
        bool CanExecuteOkCommand(object obj)
        {
            if (!_uiErrors.Any())
                if (!SortMarkSelectionVM?.SelectedItems.IsNullOrEmptyIList() == true)
                    if (_repository.CurrentConfig != null)
                        return _repository.CurrentConfig.FileRep != null;

            return false;
        }

        /// <summary>
        /// The first call is only a guard. SaveConfig collects the configuration again and
        /// publishes it before the view closes with a true result.
        /// </summary>
        void ExecuteOkCommand(object obj)
        {
            if (GetCurrentSBSortMarkConfiguration() == null) return;
            SaveConfig();

            this.CloseView(true);
        }
        /// <summary>
        /// Returns the bound configuration updated in place, or null when any step throws. This
        /// happens, for example, when no configuration has been bound yet (_currentConfig is null)
        /// or MarkParameter is still null.
        /// </summary>
        public QrBarcodeConfiguration GetCurrentSBSortMarkConfiguration()
        {
            try
            {

                var categoryId = Category.Value.Id.IntOrLong();
                var categoryName = Category.Name;


                var markParameter = new EntryGuidAndName() { Guid = MarkParameter.Value.Uid, Name = MarkParameter.Value.NameSource };

                // All values are converted before anything is written, so an exception during
                // conversion or part building leaves _currentConfig unchanged.
                var filters = _currentConfig.FilterRules.Filters;
                var filter1 = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter1);
                var filter2 = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter2);
                var filter3 = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter3);


                // Parts are rebuilt in the order of the selected items, which becomes the saved
                // part order.
                var sortMarkParts = new List<NumberingPart<EntryGuidAndName>>(SortMarkSelectionVM.SelectedItems.Select(x =>
                {
                    var part = new NumberingPart<EntryGuidAndName>(new EntryGuidAndName()
                    {
                        Guid = x.Value.Parameter.Uid,
                        Name = x.Value.Parameter.NameSource
                    },
                    x.Value.Spaces,
                    x.Value.StartNr,
                    x.Value.Prefix,
                    x.Value.Suffix,
                    x.Value.Letters,
                    x.Value.SplitBy,
                    x.Value.TakeMember,
                    x.Value.TakeSymbols,
                    x.Value.RemoveSymbols,
                    x.Value.LineBreak,
                    x.Value.AppendUnits);

                    // The part's Guid is set explicitly to the parameter Uid, matching the lookup
                    // by Guid in InitSortMarkSelectionVM.
                    part.Guid = x.Value.Parameter.Uid;
                    return part;
                }));


                // Writes into the existing Filters list, which needs at least three entries.
                // Otherwise the index throws and the method returns null.
                filters[2] = filter3;
                filters[1] = filter2;
                filters[0] = filter1;

                _currentConfig.CategoryId = categoryId;
                _currentConfig.CategoryName = categoryName;

                _currentConfig.MarkParameter = markParameter;

                // Only the QR width is checked, and it is stored as both sides: a QR width of 250
                // saves 250 by 250 whatever H holds. A width of zero or less keeps the previous QR
                // size.
                if (QrDimensions.W > 0)
                {
                    _currentConfig.QrDimensions = new ImageDimensions() { W = QrDimensions.W, H = QrDimensions.W };
                }
                // The barcode size is replaced only when both sides are positive; for example, 600
                // by 0 keeps the previous stored size.
                if (BarcodeDimensions.W > 0 && BarcodeDimensions.H > 0)
                {
                    _currentConfig.BarcodeDimensions = new ImageDimensions() { W = BarcodeDimensions.W, H = BarcodeDimensions.H };
                }

                _currentConfig.Type = MarkingType;

                _currentConfig.SortMarkParts = sortMarkParts;
            }
            catch { return null; }

            return _currentConfig;
        }

        /// <summary>
        /// Asks the provider for a parameter and ignores a null or unchanged choice.
        /// </summary>
        private void ExecuteChangeMarkParameterCommand(object obj)
        {
            var param = _sortMarkParameterProvider?.Provide();

            if (param != null && !param.Equals(MarkParameter.Value))
            {
                MarkParameter = new DisplayModel<IParamInfo>(param.Uid, param.NameSource, param);
                // When the chosen parameter is new, the available list is replaced with the
                // provider's items. The current selection list is not rebuilt until the next
                // configuration is bound.
                if (!_availableParameters.Any(pi => pi.Uid == param.Uid))
                {
                    _availableParameters = _sortMarkParameterProvider.AvailableItems.Select(x => x.Value).ToList();
                }
            }
        }

        /// <summary>
        /// Closes with a false result and publishes nothing, so unsaved edits are dropped.
        /// </summary>
        private void ExecuteCloseCommand(object obj)
        {
            this.CloseView(false);
        }
    }
}
