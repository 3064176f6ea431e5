/*
 * Backs the one-by-one marking window. It keeps the chosen configuration with its stored last
 * number, loads the elements already marked for that configuration on a background task, and
 * exposes commands to highlight, mark and reset. Marking hides the window and runs
 * OneByOneElementMarker inside a document transaction through the task executor, then reloads the
 * list. Resetting deletes the stored last numbers for the configuration, rewrites the sort-mark
 * parameter of elements tagged with its GUID, and reloads. SMConfigAndLastNumberVM pairs each
 * configuration with its stored last-number record for display.
 */
namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.ViewModels
{
    using Autodesk.Revit.DB;
    using GarveDex.Common.ValueProviders.Interfaces;
    using GarveDex.CommonControls.UI.DialogService;
    using GarveDex.Utilities.AppDomainUtils;
    using GarveDex.Utilities.Extensions;
    using GarveDex.Wpf.Extensions.Base;
    using GarveDex.Wpf.Extensions.Enums;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Input;
    using GarveDex.Utilities;
    using static GarveDex.Revit.Extentions.Utilities.ProgressUtilities;
    using static GarveDex.Revit.Extentions.Utilities.MessageBoxUtilities;
    using static GarveDex.ElementUtils.ViewUtils;
    using static GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.SMOneByOneLastConfigNumberSchema;
    using static GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers.SMParameterWriter;
    using static Ac.Mui.Localization;
    using Prism;
    using GarveDex.ElementExtentions;
    using GarveDex.ElementUtils.PersistanceUtils;
    using GarveDex.Common.Excecutors.Interfaces;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services;
    using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

    public class OneByOneMarkingViewModel : ViewModelBaseWithUIValidation
    {
        private DocumentContainer _docH;
        private IExecutor<System.Action> _taskExecutor;
        private IMessageDialogService _messageDialogService;
        private IProvider<IEnumerable<Element>> _markedElementsProvider;
        private SMOneByOneLastConfigNumberSchema _lastNumberSchemaPersistance;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        private IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>> _markedElementsVmsProvider;
        /// <summary>
        /// Set when the window opens and cleared once any marked elements are found or a marking
        /// run succeeds, so it is offered to the marker at most until then.
        /// </summary>
        private Element _firstElement;
        private Category _category;
        
        private string _currentCategoryName;
        private SMConfigAndLastNumberVM _currentConfig;
        private List<SMConfigAndLastNumberVM> _availableConfigurations;
        private ObservableCollection<MarkedElementViewModel> _markedElements;
        private object _selectedElement;
        private bool _anySelected;
        private OneByOneElementMarker _oneByOneElementMarker;

        public DocumentContainer DocH { get => _docH; set => SetProperty(ref _docH, value); }

        public string CurrentCategoryName => _category?.Name;

        public SMConfigAndLastNumberVM CurrentConfig
        {
            // If nothing is chosen, reading the property falls back to the first available
            // configuration and stores it in the field.
            get => _currentConfig ?? (_currentConfig = _availableConfigurations?.FirstOrDefault());
            set => SetProperty(ref _currentConfig, value);
        }

        public List<SMConfigAndLastNumberVM> AvailableConfigurations { get => _availableConfigurations; set => SetProperty(ref _availableConfigurations, value); }

        public ObservableCollection<MarkedElementViewModel> MarkedElements { get => _markedElements; set => SetProperty(ref _markedElements, value); }

        public object SelectedElement
        {
            get => _selectedElement;
            set
            {
                SetProperty(ref _selectedElement, value);
                // Keeps AnySelected in step with the selection, which is what the highlight
                // command's CanExecute checks.
                AnySelected = value!=null;
            } 
        }

        public bool AnySelected { get => _anySelected; set => SetProperty(ref _anySelected, value); }

        public ICommand RefreshViewCommand { get; set; }

        public ICommand RepositoryChangedCommand { get; set; }

        public RelayCommandWithRS HighlightElementsCommand { get; private set; }
        public RelayCommandWithRS MarkElementsCommand { get; private set; } 
        public RelayCommandWithRS ResetCounterCommand { get; private set; } 
        public RelayCommandWithRS CloseCommand { get; private set; }

        public OneByOneMarkingViewModel(DocumentContainer docH,
            Element firstElement,
            Category category, 
            IExecutor<System.Action> taskExecutor,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider,
            SMConfigAndLastNumberVM currentConfig,
            List<SMConfigAndLastNumberVM> availableConfigurations, 
            IProvider<IEnumerable<Element>> markedElementsProvider,
            IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>> markedElementsVmsProvider, 
            OneByOneElementMarker oneByOneElementMarker,
            IMessageDialogService messageDialogService)
        {
            _docH = docH;
            _firstElement = firstElement;
            _category = category;
            _taskExecutor = taskExecutor;
            _markedElementsProvider = markedElementsProvider;
            _messageDialogService = messageDialogService;
            _lastNumberSchemaPersistance = CreateSMOneByOneLastConfigNumberSchema();
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            _markedElementsVmsProvider = markedElementsVmsProvider;
            _oneByOneElementMarker = oneByOneElementMarker;

            // Commands are created before the properties are assigned. CurrentConfig is set before
            // AvailableConfigurations, so a null currentConfig is only replaced by the getter's
            // fallback on a later read.
            Initialize();
            CurrentConfig = currentConfig;
            AvailableConfigurations = availableConfigurations;
        }


        void Initialize()
        {
            RefreshViewCommand = new RelayCommand(ExecuteRefreshViewCommand);
            RepositoryChangedCommand = new RelayCommand(ExecuteRepositoryChangedCommand);
            HighlightElementsCommand = new RelayCommandWithRS(ExecuteHighlightElementsCommand, CanExecuteHighlightElementsCommand);
            MarkElementsCommand = new RelayCommandWithRS(ExecuteMarkElementsCommand, CanExecuteMarkElementsCommand);
            ResetCounterCommand = new RelayCommandWithRS(ExecuteResetCounterCommand, CanExecuteResetCounterCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        public override void ViewLoaded()
        {
            ExtractMarkedElements();
        }

        /// <summary>
        /// Reads the _currentConfig field rather than the property, so without a selected
        /// configuration nothing loads and MarkedElements stays null.
        /// </summary>
        async void ExtractMarkedElements()
        {
            // Clearing the list first means a failed or empty load leaves the view empty rather
            // than showing stale rows.
            MarkedElements = null;
            if (_currentConfig != null)
            {
                UiStatus = UiState.Busy;

                List<MarkedElementViewModel> markedElementVms = null;
                await System.Threading.Tasks.Task.Run(() => 
               { 
                   try
                   {
                       // Any exception from the provider is swallowed, which leaves
                       // markedElementVms null and the list empty.
                       markedElementVms = _markedElementsVmsProvider.Provide(_currentConfig?.Config)?.ToList();
                   }
                   catch {}
                });

                if (!markedElementVms.IsNullOrEmptyIList())
                {
                    // Once elements already carry marks, the element preselected at open is no
                    // longer offered to the next marking run.
                    _firstElement = null;
                    MarkedElements = new ObservableCollection<MarkedElementViewModel>(markedElementVms);
                }
                    

                // Returns the UI to Active only in the branch that set it to Busy.
                UiStatus = UiState.Active;
            }
        }

        void ExecuteRefreshViewCommand(object sender)
        {
            try
            {
                ExecuteHighlightElementsCommand(null);
            }
            catch {}
        }

        void ExecuteRepositoryChangedCommand(object sender)
        {
            try
            {
                ExtractMarkedElements();
            }
            catch
            {
            }
        }

        bool CanExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Highlighting needs no validation errors and a current selection. Any exception
                // counts as false.
                return _uiErrors.Any() == false && AnySelected;
            }
            catch { }

            return default;
        }

        void ExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Passes only the rows flagged IsSelected. If MarkedElements is null, the
                // resulting exception is swallowed.
                ShowAndSelectElements(MarkedElements.Where(x => x.IsSelected).Select(x => x.E).ToList());  
                _docH.RegenerateWithRefreshActiveView(); 
            }
            catch { }
        }

        bool CanExecuteMarkElementsCommand(object obj)
        {
            return _uiErrors.Any() == false;
        }

        void ExecuteMarkElementsCommand(object obj)
        {
            // The window is hidden while the marker runs its own dialogs over the model and is
            // shown again afterwards.
            ParentUIWindow.Hide();
            _taskExecutor.Execute(() =>
            {
                _docH.StartTransaction(GetString("buttonMarkElements"));

                // Elements that already have a non-blank mark are passed as exclusions, so only
                // unmarked elements are offered.
                if (_oneByOneElementMarker.StartMarking(CurrentConfig.Config, _category, _firstElement, MarkedElements?.Where(x=> !string.IsNullOrWhiteSpace(x.Mark)).Select(x => x.E).ToList()))
                {
                    _firstElement = null;
                    // The stored last number is reread after a successful run so the displayed
                    // counter matches what StartMarking saved.
                    CurrentConfig.LastNumber = GetSMOneByOneLastConfigByConfig(_docH.Doc, CurrentConfig.Config, false);
                    _docH.CommitTransaction();
                }
                else
                    _docH.CommitTransaction(true);

                ParentUIWindow.Show();
                ExtractMarkedElements();
            });
        }

        bool CanExecuteResetCounterCommand(object obj)
        {
            return _uiErrors.Any() == false;
        }

        void ExecuteResetCounterCommand(object obj)
        {

            // The confirmation dialog defaults to No, so the reset happens only after an explicit
            // Yes.
            if (_messageDialogService.ShowYesNoDialog(ConfigAppDomain.GetActiveFunction(), 
                GetString("messageAreYouSureYouWantToResetCounter"), 
                MessageDialogResult.No) == MessageDialogResult.Yes)
                _taskExecutor.Execute(() =>
                { 
                    _docH.StartTransaction(GetString("buttonResetCounter"));
                    // Deletes every stored last-number record for this configuration's GUID.
                    // Clearing LastNumber next raises HasLastNumberInfo as false.
                    _lastNumberSchemaPersistance.DeleteAllFrom(_docH.Doc, CurrentConfig.Config.ConfigurationGUID);
                    CurrentConfig.LastNumber = null;
                    CleanElements();
                    _docH.CommitTransaction();
                    ExtractMarkedElements();
                });
        }

        /// <summary>
        /// Restores the sort-mark parameter from its stored value on each element whose stored
        /// configuration GUID matches the current configuration. Elements with no stored info give
        /// null and are skipped.
        /// </summary>
        void CleanElements()
        {
            try 
            {
                int count = 0;
                // The progress total counts only the matching elements, and the provider is
                // queried again for the loop below.
                int numEl = _markedElementsProvider.Provide().Where(e=> _elementNumberSchemaProvider.Provide().GetInfo(e)?.ConfigurationGUID == CurrentConfig.Config.ConfigurationGUID).Count();
                ShowProgress(ConfigAppDomain.GetActiveFunction());
                InitCounter(numEl);

                foreach (var el in _markedElementsProvider.Provide())
                {
                    count++;
                    SetComment($"{count}/{numEl}");
                    if (_elementNumberSchemaProvider.Provide().GetInfo(el)?.ConfigurationGUID == CurrentConfig.Config.ConfigurationGUID)
                        SetParameterValueFromDBValue(el, CurrentConfig.Config.PredefinedParameters.ParameterSortMark);

                    IncrementProgressCounter();
                }
            }
            catch { }

            // The view refresh and the hiding of the progress display run even if the loop throws.
            _docH.RegenerateWithRefreshActiveView();
            GarveDex.Revit.Extentions.Utilities.ProgressUtilities.Hide();
        }

        void ExecuteCloseCommand(object obj)
        {
            CloseView();
        }

    }

    public class SMConfigAndLastNumberVM : BindableBase
    {
        private SMConfig _config;
        private SMOneByOneLastConfigNumber _lastNumber;

        public SMConfig Config { get => _config; set => SetProperty(ref _config, value); }
        public SMOneByOneLastConfigNumber LastNumber 
        { 
            get => _lastNumber; 
            set
            {
                SetProperty(ref _lastNumber, value);
                // HasLastNumberInfo is computed, so its change is raised by hand whenever
                // LastNumber is set.
                OnPropertyChanged(nameof(HasLastNumberInfo));
            }  
        }

        public bool HasLastNumberInfo => _lastNumber!=null;


        /// <summary>
        /// Builds one view model per configuration, each with its stored last number read from the
        /// document. A null or empty input gives an empty list. An exception stops the loop and
        /// returns the entries built up to that point.
        /// </summary>
        internal static List<SMConfigAndLastNumberVM> Convert(Document doc, List<SMConfig> smConfigs)
        {
            var result = new List<SMConfigAndLastNumberVM>();
            
            try
            {
                if (!smConfigs.IsNullOrEmptyIList())
                {
                    foreach (var config in smConfigs)
                    {
                        result.Add(new SMConfigAndLastNumberVM()
                        {
                            Config = config,
                            LastNumber = GetSMOneByOneLastConfigByConfig(doc, config, false)
                        }); ;
                    }
                }
            }
            catch { }

            return result;
        }
    }
}
