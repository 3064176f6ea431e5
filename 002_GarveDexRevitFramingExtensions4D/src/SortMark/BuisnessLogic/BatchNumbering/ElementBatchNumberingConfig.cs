/*
 * Lets the user map model element categories to sort-mark or QR/barcode numbering configurations,
 * stores those mappings as batch configurations in an XML directory repository, and numbers the
 * elements of the checked categories in one run. The mapping dialog is driven by a
 * MapToItemMainViewModel that calls back into MapViewOnLoad to list categories and their
 * configurations, ConvertConfigToVM to turn a stored batch configuration into grid rows, and
 * CollectConfiguration to turn the grid back into a storable configuration. Those two callbacks
 * share _currentBatchNumberingConfig, so a re-collected configuration keeps the name and GUID of
 * the one that was loaded. _categoriesProvider must be assigned before MapViewOnLoad runs, which
 * both Show methods do first. When the dialog is accepted, or a configuration is requested by name
 * or GUID, DoBatchNumbering walks the checked rows, numbers their elements and reports elements
 * whose parameter could not be found or set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Ac.Mui;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.CategoryProviders;
using GarveDex.CommonControls.UI.ItemsMapping;
using GarveDex.CommonControls.UI.ReportViews;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.Common.Model;
using GarveDex.Common.UI;
using GarveDex.CommonControls.Services;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.ExtensionMethods;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Repository.Data.Factory;
using GarveDex.Repository.Data.Factory.Implemantations;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Providers;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using Prism;
using ConfigAppDomain = GarveDex.Utilities.AppDomainUtils.ConfigAppDomain;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering
{
    /// <summary>
    /// Holds the per-document state for one batch numbering session: the category list, the
    /// configurations available per category and the batch configuration being edited.
    /// </summary>
    public class ElementBatchNumberingConfig
    {
        #region Props

        /// <summary>
        /// Creates the sort-mark configuration repository provider and the QR/barcode marking
        /// provider for the given document; the category provider is created later by the Show
        /// methods.
        /// </summary>
        public ElementBatchNumberingConfig(DocumentContainer docH)
        {
            _docH = docH;
            _smConfigsRepositoryProvider = new SMConfigsRepositoryProvider(docH, true);
            _qrBarcodesDataProvider = new MarkingDataProvider(docH, null);
        }

        /// <summary>
        /// Root folder passed to ConstructRepositoryManager; when null, the active configuration
        /// location is used instead.
        /// </summary>
        public string CustomRepositoryPath;
        private DocumentContainer _docH;
        private SMConfigsRepositoryProvider _smConfigsRepositoryProvider;
        /// <summary>
        /// Assigned in ShowConfig and ShowConfigWoodFramingCLT; MapViewOnLoad dereferences it, so
        /// it has to be set before the view model loads.
        /// </summary>
        private CategoriesByModelElementsProvider _categoriesProvider;
        /// <summary>
        /// Configurations offered per category, keyed by the category id written as a string, the
        /// same key used for the matching entry in _categoriesVms.
        /// </summary>
        private Dictionary<string, List<DisplayModel<IConfiguration>>> _categoriesConfigurations = new Dictionary<string, List<DisplayModel<IConfiguration>>>();
        private List<Category> _allCategories = new List<Category>();
        /// <summary>
        /// Sorted, non-excluded categories before the configuration-folder filter; CategoryFilter
        /// uses it to restrict which categories can be picked in the sort-mark window.
        /// </summary>
        private List<Category> _allCategoriesForCreation = new List<Category>();
        private List<DisplayModel<Category>> _categoriesVms;
        /// <summary>
        /// Shared by the main view model built in ShowConfig and by
        /// OpenSortMarkWindowAndReloadConfigs, so the change event published there reaches that
        /// view model.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// Last batch configuration loaded by ConvertConfigToVM or built by CollectConfiguration;
        /// its name, GUID and predefined flag are copied onto each newly collected configuration.
        /// </summary>
        private ElementsBatchNumeringConfiguration _currentBatchNumberingConfig;


        private MarkingDataProvider _qrBarcodesDataProvider;

        #endregion Props

        #region Methods

        #region Public

        /// <summary>
        /// Entry point that opens the batch numbering dialog and returns Succeeded only when the
        /// dialog was accepted and numbering ran; any exception is swallowed and the result stays
        /// Cancelled.
        /// </summary>
        public static Result ShowForFramingIntegration(UIApplication uiApp)
        {
            var res = Result.Cancelled;

            try
            {
                // Sets the static delegate for the active sort-mark configuration location before
                // any provider is used, because MapViewOnLoad and
                // OpenSortMarkWindowAndReloadConfigs both read it.
                QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = SortMarkLink.GetUserSortMarkPath;
                var form = new ElementBatchNumberingConfig(new DocumentContainer(uiApp, false, true));

                form.CustomRepositoryPath = Path.Combine(NumberingSetupRepository.GetPathToConfigs(false));

                if (form.ShowConfig())
                    res = Result.Succeeded;
            }
            catch
            {
                // ignored
            }

            return res;
        }

        /// <summary>
        /// With no argument, shows the mapping dialog and numbers after it is accepted; with a
        /// configuration name or GUID, no dialog is shown and the matching stored batch
        /// configuration is run directly. Returns true only when DoBatchNumbering reports it ran;
        /// exceptions are swallowed and yield false.
        /// </summary>
        public bool ShowConfigWoodFramingCLT(string goForConfigNameOrGUID = null)
        {
            var res = false;

            try
            {               
                _categoriesProvider = new CategoriesByModelElementsProvider(_docH);

                // A local aggregator is used here, not the _eventAggregator field, so events
                // raised by this dialog stay with this view model.
                IEventAggregator eventAggregator = new EventAggregator();

                var repositoryVm = ConstructRepositoryManager(eventAggregator, true, CustomRepositoryPath);

                MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> mainVm = null;

                var view = new ItemsMappingDgvWithRepositoryView(true);

                mainVm = GetMainVmForWoodFramingCLT(goForConfigNameOrGUID, eventAggregator, repositoryVm, view);

                mainVm.Close += view.CloseView;

                view.DataContext = mainVm;
                view.Title = Localization.GetString("cElementsBatchNumbering");

                MapToItemsViewModel<Category, IConfiguration> mappedToRun = null;

                // Direct run: the view is built but never shown; if no stored configuration
                // matches, mappedToRun stays null and nothing is numbered.
                if (!string.IsNullOrEmpty(goForConfigNameOrGUID))
                {
                    mappedToRun = GetMappedItemsForWoodFramingCLT(goForConfigNameOrGUID, repositoryVm, mappedToRun);

                }
                else
                {
                    var dialogResultNullable = view.ShowDialog();
                    if (dialogResultNullable != null && (bool)dialogResultNullable)
                    {
                        res = DoBatchNumbering(mainVm.MappingVm);
                    }
                }
                // Only true on the direct-run path, since the dialog path never assigns
                // mappedToRun.
                if (mappedToRun != null)
                {
                    res = DoBatchNumbering(mappedToRun ?? mainVm.MappingVm);
                }
            }
            #region Catch
            catch
            {

            }
            #endregion

            return res;
        }

        /// <summary>
        /// Numbers the elements of every row marked Perform with its mapped configuration and then
        /// shows either a warning report or a success message. Returns false when no row is marked
        /// or when the user stops the progress, true otherwise. countTotal counts performed rows
        /// and countProcessed counts rows judged complete, so with 5 rows checked and 2 complete
        /// the report shows 5, 2 and 3.
        /// </summary>
        private bool DoBatchNumbering(MapToItemsViewModel<Category, IConfiguration> mappedItems)
        {
            var res = false;

            if (mappedItems.AvailableItems.Any(x => x.Perform))
            {
                ProgressUtilities.ShowProgress(Localization.GetString("cElementsBatchNumbering"), true, true);

                var messages = new List<SimpleReportItemViewModel>();

                var countTotal = 0;
                var countProcessed = 0;

                foreach (var mappedToRun in mappedItems.AvailableItems)
                {
                    if (mappedToRun.Perform)
                    {
                        // The user-termination check is repeated before, inside and after each row
                        // so a cancel stops the run without starting the next category.
                        if (ProgressUtilities.WasTerminatedByUser()) return false;

                        var category = mappedToRun.SourceItem.Value;

                        var builtInCategory = category.GetBuiltInCategory();

                        var config = mappedToRun.MappedToItem.Value;

                        // Elements are gathered per row from the document; the count is used below
                        // to decide whether a row is counted as processed.
                        var elements = SortMarkCommon.GetElementsByCategory(_docH.Doc, mappedToRun.SourceItem.Value);

                        var elementsCount = elements.Count;

                        countTotal++;

                        // QR/barcode configurations are turned into a parameter provider; when
                        // that conversion returns null the row is skipped without any message.
                        if (config is QrBarcodeConfiguration qrBarcodeConfig)
                        {
                            var barcodesProvider = _qrBarcodesDataProvider.ConvertQrBarcodeConfigToParamInfo(qrBarcodeConfig);

                            if (barcodesProvider != null)
                            {
                                var fail = new List<IBimElement>();
                                var failWarnings = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
                                // Barcodes are generated for the elements cached by the marking
                                // provider for this built-in category; failures and per-element
                                // warnings come back through the ref lists.
                                barcodesProvider.GenerateQrBarcodes(_qrBarcodesDataProvider.CachedCategoryAndElements[builtInCategory].Elements, ref fail, ref failWarnings, false);

                                if (fail == null)
                                    fail = new List<IBimElement>();

                                // The row is counted as processed when the failure list has
                                // exactly as many entries as the category had elements; otherwise
                                // each warning becomes a report line.
                                if (fail.Count == elementsCount)
                                    countProcessed++;
                                else
                                {
                                    // Report group label: category name, configuration name and
                                    // the mark parameter's source name.
                                    var category1 = $"{category.Name} - {qrBarcodeConfig.ConfigurationName} - {((IParamInfoFilter)barcodesProvider.MarkParameter).NameSource}";

                                    if (!failWarnings.IsNullOrEmptyIList())
                                    {
                                        foreach (var tuple in failWarnings)
                                        {
                                            // Each warning defaults to the parameter-not-found
                                            // text and switches to the not-set text only for
                                            // SetFailed results.
                                            var reason = Localization.GetString("messageRenumberingParameterWasNotFound");
                                            if (tuple.Item2 == RenumberSetParameterResult.SetFailed)
                                                reason = Localization.GetString("messageRenumberingParameterWasNotSet");


                                            var message = new SimpleReportItemViewModel(category1, $"{tuple.Item1.E.Name}, Id - {tuple.Item1.E.Id.IntOrLong()}", reason);
                                            messages.Add(message);
                                        }
                                    }
                                }
                            }
                        }
                        else if (config is SMConfig smConfig)
                        {
                            // Binds the configuration to the current document before its numbering
                            // type and parameters are adjusted.
                            smConfig.SetData(_docH);

                            // The numbering type is chosen from the category id: ids -2001320 and
                            // -2001330 number by beam or beam system type name, -2000011 numbers
                            // by level, and every other category numbers by parameter. This
                            // overrides whatever type the stored configuration had.
                            if (category.Id.IntOrLong() == -2001320 | category.Id.IntOrLong() == -2001330)
                            {
                                smConfig.NumberingType = SMNumberingType.BeamOrBeamSystemTypeName;
                            }
                            else if (category.Id.IntOrLong() == -2000011)
                            {
                                smConfig.NumberingType = SMNumberingType.ByLevel;
                            }
                            else
                                smConfig.NumberingType = SMNumberingType.ByParameter;

                            if (ProgressUtilities.WasTerminatedByUser()) return false;

                            if (!elements.IsNullOrEmptyIList())
                            {
                                // For category id -2000011, elements for which HasPhases is false
                                // are dropped before numbering; if that leaves none, the row
                                // produces no count and no message.
                                if (mappedToRun.SourceItem.Value.Id.IntOrLong() == -2000011)
                                    elements.RemoveAll(x => !x.HasPhases());

                                if (!elements.IsNullOrEmptyIList())
                                {
                                    SMParameters smParameterssConfigurations = null;
                                    List<Element> renumberedElements = null;
                                    List<Tuple<Element, RenumberSetParameterResult>> failWarnings = null;

                                    // Parameters are collected from the elements and then used to
                                    // drop configured parameters the elements do not offer, so
                                    // numbering only refers to parameters that exist.
                                    smParameterssConfigurations = SMParameterAnalizer.CollectParameters(smConfig, elements, null, null, null);

                                    smConfig.SetSortByLines(true);
                                    smConfig.FixAndRemoveNonAvailableParams(smParameterssConfigurations);
                                    // Numbering runs only when the configuration's sort mark
                                    // parameter exists; otherwise the row is silently left
                                    // uncounted.
                                    if (smConfig.PredefinedParameters.ParameterSortMark.Exists)
                                    {
                                        ProgressUtilities.SetComment(string.Format(Localization.GetString("messageNumberingElementsOfCategoryByConfig"), mappedToRun.SourceItem.Value.Name, mappedToRun.MappedToItem.Name), false);

                                        renumberedElements = new List<Element>();
                                        failWarnings = new List<Tuple<Element, RenumberSetParameterResult>>();

                                        // Writes marks to the elements; renumbered elements and
                                        // per-element failures come back through the ref lists.
                                        SMNumbering.SortMarkElements(_docH, elements, smConfig, ref renumberedElements, ref failWarnings);

                                        if (renumberedElements == null)
                                            renumberedElements = new List<Element>();

                                        // The row counts as processed only when every element was
                                        // renumbered; any shortfall adds one report line per
                                        // failure warning.
                                        if (renumberedElements.Count == elements.Count)
                                            countProcessed++;
                                        else
                                        {
                                            var category1 = $"{category.Name} - {smConfig.ConfigurationName} - {smConfig.ConfigurationParameter.DisplayName}";

                                            if (!failWarnings.IsNullOrEmptyIList())
                                            {
                                                foreach (var tuple in failWarnings)
                                                {
                                                    var reason = Localization.GetString("messageRenumberingParameterWasNotFound");
                                                    if (tuple.Item2 == RenumberSetParameterResult.SetFailed)
                                                        reason = Localization.GetString("messageRenumberingParameterWasNotSet");


                                                    var message = new SimpleReportItemViewModel(category1, $"{tuple.Item1.Name}, Id - {tuple.Item1.Id.IntOrLong()}", reason);
                                                    messages.Add(message);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (ProgressUtilities.WasTerminatedByUser()) return false;
                    }
                }

                // The progress window is hidden before any result dialog opens.
                ProgressUtilities.Hide(false);

                // A report is shown only when warnings were collected; rows that fell short
                // without warnings still lower countProcessed but add no line.
                if (!messages.IsNullOrEmptyIList())
                {
                    var reportForm = new ProcessedElementsWithWarningsReportView { Title = Localization.GetString("cElementsBatchNumbering") };

                    var viewModel = new ProcessedElementsWithWarningsReportViewModel
                        (Localization.GetString("labelElementsRenumberingResult", "Elements renumbering result"), null, null, null, countTotal, countProcessed, countTotal - countProcessed, "", messages);

                    reportForm.DataContext = viewModel;

                    reportForm.ShowDialog();
                }
                else
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageAllElementsWereSuccessfullyRenumbered"),
                    MessageBoxIcon.Information, true, false);

                // Reached after the report or message, so the result is true even when some
                // elements failed.
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Builds the repository manager and main view model, opens the mapping dialog and runs
        /// DoBatchNumbering when it is accepted. Returns true only when numbering ran; any
        /// exception is shown to the user in an error message box and yields false.
        /// </summary>
        public bool ShowConfig()
        {
            var res = false;

            try
            {
                // Must come before the view model is created, since its load callback
                // MapViewOnLoad uses this provider.
                _categoriesProvider = new CategoriesByModelElementsProvider(_docH);

                var repositoryVm = ConstructRepositoryManager(_eventAggregator, true, CustomRepositoryPath);

                var mainVm = new MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration>(_eventAggregator, _docH,
                    repositoryVm, MapViewOnLoad, ConvertConfigToVM, CollectConfiguration);

                // Lets the user open the sort-mark window from the dialog; on return the category
                // configuration lists are rebuilt and the view model is notified.
                mainVm.OpenElementNumberingConfigurationsCommand = new RelayCommand(o => { OpenSortMarkWindowAndReloadConfigs(mainVm); });

                var view = new ItemsMappingDgvWithRepositoryView(true);

                // Persists and restores the window's size and position in the named settings file.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "ItemsMappingDgvWithRepositoryView.xml", true, true);

                mainVm.Close += view.CloseView;

                view.DataContext = mainVm;

                // Called after DataContext is assigned so the loaded configuration is shown in the
                // bound view.
                mainVm.GetCurrentConfiguration();

                view.Title = Localization.GetString("cElementsBatchNumbering");

                var dialogResultNullable = view.ShowDialog();

                if (dialogResultNullable != null && (bool)dialogResultNullable)
                {
                    res = DoBatchNumbering(mainVm.MappingVm);
                }
            }
            #region Catch
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true, false);
            }
            #endregion

            return res;
        }

        /// <summary>
        /// Opens the sort-mark window for a category chosen from CategoryFilter, clears the cached
        /// repository for the returned category so edited configurations are read again, rebuilds
        /// the category lists, then republishes the current configuration through _eventAggregator
        /// so the grid is rebuilt from the fresh lists.
        /// </summary>
        private void OpenSortMarkWindowAndReloadConfigs(MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> mainVm)
        {
            var builtInCat = NumberingSetupConfigurationVm.OpenSortMarkWindowPromptForCategory(_docH.UiApp, QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation.Invoke(), CategoryFilter, true);

            _smConfigsRepositoryProvider.ClearCache(builtInCat);

            MapViewOnLoad();

            _eventAggregator.GetEvent<RepositoryChangedEvent<ElementsBatchNumeringConfiguration>>().Publish(mainVm.GetCurrentConfiguration());
        }

        private bool CategoryFilter(Category cat)
        {
            // Accepts any category when no creation list exists or no category is given; otherwise
            // only categories whose id is in _allCategoriesForCreation.
            return _allCategoriesForCreation == null || cat == null || _allCategoriesForCreation.Any(c => c.Id == cat.Id);
        }

        /// <summary>
        /// Finds a stored batch configuration by GUID first, then by configuration name, and
        /// converts it to grid rows; returns the passed-in value unchanged when nothing matches.
        /// </summary>
        private MapToItemsViewModel<Category, IConfiguration> GetMappedItemsForWoodFramingCLT
            (string goForConfigNameOrGUID, RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, MapToItemsViewModel<Category, IConfiguration> mappedToRun)
        {
            repositoryVm.Init();

            if (repositoryVm.AvailableConfigurations != null)
            {
                var conf = repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.GUID == goForConfigNameOrGUID);

                if (conf == null)
                {
                    conf = repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == goForConfigNameOrGUID);
                }

                if (conf != null)
                {
                    // The category lists must be loaded before conversion, because
                    // ConvertConfigToVM only keeps rows whose category and configurations are
                    // already in _categoriesVms and _categoriesConfigurations.
                    MapViewOnLoad();
                    mappedToRun = ConvertConfigToVM(conf.Item);
                }
            }

            return mappedToRun;
        }

        /// <summary>
        /// Chooses the view model for ShowConfigWoodFramingCLT: the CLT data context when the
        /// sub-product setting is CLT or OAK and no configuration was named, otherwise the standard
        /// mapping view model.
        /// </summary>
        private MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> GetMainVmForWoodFramingCLT
            (string goForConfigNameOrGUID, IEventAggregator eventAggregator, RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, ItemsMappingDgvWithRepositoryView view)
        {
            MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> container;

            if (new string[] { "CLT", "OAK" }.Contains(ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "")) && goForConfigNameOrGUID == null)
            {
                var dcHost = new BatchNumberingDataContextForCLT(eventAggregator, _docH, repositoryVm, MapViewOnLoad, ConvertConfigToVM, CollectConfiguration);

                // When Init returns false, default configurations are created once the view has
                // loaded; CLT configurations are saved whenever the view closes, whether accepted
                // or not.
                if (!dcHost.Init())
                {
                    view.Loaded += (sender, e) =>
                        {
                            dcHost.CreateDefaultConfigs();
                        };
                }

                view.Closed += (sender, e) =>
                    {
                        dcHost.SaveCLTConfigsOnClose();
                    };

                container = dcHost;
            }
            else
            {
                container = new MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration>(eventAggregator, _docH, repositoryVm, MapViewOnLoad,
                   ConvertConfigToVM, CollectConfiguration);
            }

            return container;
        }

        #endregion Public
        #region Private

        /// <summary>
        /// Builds and initializes the repository manager for batch configurations stored as XML
        /// files. The folder is resolved in order: custom path or active location, replaced by the
        /// framing settings path for wood framing CLT or smart documentation, then a sub-product
        /// subfolder if that setting is set, then BatchConfigurations; for example root "Configs"
        /// with sub-product "CLT" gives Configs\CLT\BatchConfigurations.
        /// </summary>
        public static RepositoryManager<ElementsBatchNumeringConfiguration> ConstructRepositoryManager(IEventAggregator eventAggregator, bool useEventForSaving, string customPath = null)
        {
            var path = customPath ?? ConfigurePathsController.Create().GetActiveLocation();

            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                path = FramingConfigurationPathConfigUtils.GetPathSettings();
            }

            var subProduct = ConfigAppDomain.GetValue("ApplicationData_SubProductH40CLT", "");
            if (!String.IsNullOrEmpty(subProduct))
            {
                path = Path.Combine(path, subProduct);
            }

            path = Path.Combine(path, "BatchConfigurations");

            var rep = new XmlDirectoryRepository<ElementsBatchNumeringConfiguration>(path, new XmlFullReaderFactory<ElementsBatchNumeringConfiguration>());
            var repFactory = new XmlRepositoryFullReaderFactory<ElementsBatchNumeringConfiguration>();

            var provider = new AvailableConfigsProvider<ElementsBatchNumeringConfiguration>(path, repFactory, true);

            var repositoryProvider = new CurrentRepositoryProvider<ElementsBatchNumeringConfiguration>(
                rep, new XmlRepositoryFullReaderFactory<CurrentRepository>());

            var repositoryVm = new RepositoryManager<ElementsBatchNumeringConfiguration>(
                path, repositoryProvider, provider, new GenericEmptyConfigsChecker<ElementsBatchNumeringConfiguration>(),
                new DefaultBatchNumberingConfigFactory(),
                rep, repFactory,
 eventAggregator,
                useEventForSaving);

            repositoryVm.Initialize();

            repositoryVm.SaveButtonVisibility = Visibility.Visible;

            return repositoryVm;
        }

        /// <summary>
        /// Converts the grid rows into a new batch configuration storing, per row, the Perform
        /// flag, category id and mapped configuration GUID. If no configuration is current yet, the
        /// first one from the default factory supplies the name, GUID and predefined flag. If a row
        /// throws, the rows added before it are kept. The result becomes the current configuration.
        /// </summary>
        public ElementsBatchNumeringConfiguration CollectConfiguration(MapToItemsViewModel<Category, IConfiguration> mappingVm)
        {
            if (_currentBatchNumberingConfig == null)
            {
                var config = new DefaultBatchNumberingConfigFactory().Construct();

                _currentBatchNumberingConfig = config.FirstOrDefault();
            }

            var res = new ElementsBatchNumeringConfiguration();

            try
            {
                foreach (var mappingItem in mappingVm.AvailableItems)
                {
                    var batchItem = new CategoryBatchNumeringConfiguration()
                    {
                        Perform     = mappingItem.Perform,
                        CategoryId  = mappingItem.SourceItem.Value.Id.IntOrLong(),
                        ConfigurationGuid = mappingItem.MappedToItem?.Value?.GUID
                    };

                    res.BatchNumberingConfigItems.Add(batchItem);
                }
            }
            catch
            {
                // ignored
            }

            res.ConfigurationName   = _currentBatchNumberingConfig.ConfigurationName;
            res.GUID                = _currentBatchNumberingConfig.GUID;
            res.IsPedefinedConfig   = _currentBatchNumberingConfig.IsPedefinedConfig;

            _currentBatchNumberingConfig = res;

            return res;
        }

        /// <summary>
        /// Rebuilds grid rows from a stored batch configuration and makes it the current one. Items
        /// whose category is not loaded or has no configurations are dropped, and an exception in
        /// one item skips only that item.
        /// </summary>
        public MapToItemsViewModel<Category, IConfiguration> ConvertConfigToVM(ElementsBatchNumeringConfiguration config)
        {
            _currentBatchNumberingConfig = config;

            var mappedItemsVms = new List<MapToItemViewModel<Category, IConfiguration>>();

            try
            {
                if (!config?.BatchNumberingConfigItems.IsNullOrEmptyIList() == true)
                {
                    foreach (var batchItem in config.BatchNumberingConfigItems)
                    {
                        try
                        {
                            if (_categoriesVms.Any(c => c.Value.Id.IntOrLong() == batchItem.CategoryId))
                            {
                                var catDm = _categoriesVms.Find(c => c.Value.Id.IntOrLong() == batchItem.CategoryId);

                                if (_categoriesConfigurations.ContainsKey(catDm.Id) && !_categoriesConfigurations[catDm.Id].IsNullOrEmptyIList())
                                {
                                    // Configuration choice falls back in order: the stored GUID,
                                    // then the category repository's default configuration if it
                                    // is listed, then the first listed configuration.
                                    var configVm = _categoriesConfigurations[catDm.Id].Find(x => x.Id == batchItem.ConfigurationGuid);

                                    if (configVm == null)
                                    {
                                        var repo = _smConfigsRepositoryProvider.Provide(catDm.Value);

                                        var defaultConfig = repo.GetDefaultConfig();

                                        if (_categoriesConfigurations[catDm.Id].Any(x => x.Value.GUID == defaultConfig.Item.GUID))
                                        {
                                            configVm = _categoriesConfigurations[catDm.Id].Find(x => x.Id == defaultConfig.Item.GUID);
                                        }
                                    }

                                    if (configVm == null)
                                    {
                                        configVm = _categoriesConfigurations[catDm.Id].FirstOrDefault();
                                    }

                                    var vm = new MapToItemViewModel<Category, IConfiguration>(_categoriesConfigurations, _categoriesVms, catDm, configVm)
                                    {
                                        Perform = batchItem.Perform
                                    };

                                    mappedItemsVms.Add(vm);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // An empty row list is still returned for a null or empty configuration, and
            // AddNewItem is wired in for adding rows.
            return new MapToItemsViewModel<Category, IConfiguration>(mappedItemsVms, AddNewItem, Localization.GetString("labelCategory"), Localization.GetString("labelSortMarkConfiguration"), "");
        }
        #endregion Private

        /// <summary>
        /// Reloads the categories and their configurations used by the grid. Categories are taken
        /// from the model, excluded ids removed and sorted by name; the creation list is copied at
        /// that point, then only categories with a configuration folder named after their built-in
        /// category under the active location are kept. A category enters the grid lists only if at
        /// least one configuration is found for it, keyed by its id string, so id 12345 becomes key
        /// "12345".
        /// </summary>
        public void MapViewOnLoad()
        {
            string activeConfigurationPath = QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation();

            _allCategories = _categoriesProvider.Provide().ToList();

            if (!_allCategories.IsNullOrEmptyIList())
            {
                _allCategories.RemoveAll(c => MarkingController.GetExcludedCategoryIds().Any(x => x == c.Id.IntOrLong()));

                _allCategories = _allCategories.OrderBy(x => x.Name).ToList();
                _allCategoriesForCreation = _allCategories.ToList();

                _allCategories.RemoveAll(c => !InputOutputUtilities.DirectoryExists(Path.Combine(activeConfigurationPath, c.GetBuiltInCategory().ToString())));

                // When no category survives, the previous lists are left as they were rather than
                // cleared.
                if (!_allCategories.IsNullOrEmptyIList())
                {
                    _categoriesConfigurations = new Dictionary<string, List<DisplayModel<IConfiguration>>>();
                    _categoriesVms = new List<DisplayModel<Category>>();
                    foreach (var cat in _allCategories)
                    {
                        var configurationVms = GetAvailableConfigurationVmsForCategory(cat);
                        if (!configurationVms.IsNullOrEmptyIList())
                        {
                            _categoriesVms.Add(new DisplayModel<Category>(cat.Id.IntOrLong().ToString(), cat.Name, cat));
                            _categoriesConfigurations.Add(cat.Id.IntOrLong().ToString(), configurationVms);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects sort-mark configurations and QR/barcode configurations for one category into a
        /// single list keyed by GUID. Each source is read in its own try block, so a failure in one
        /// still returns the other's entries. Entries with a blank GUID, a GUID of "-1" or no
        /// parameter are dropped.
        /// </summary>
        private List<DisplayModel<IConfiguration>> GetAvailableConfigurationVmsForCategory(Category cat)
        {
            var configurationVms = new List<DisplayModel<IConfiguration>>();

            try
            {
                var repository = _smConfigsRepositoryProvider.Provide(cat);

                if (repository.Configurations != null)
                {
                    // Nothing is taken from this repository unless at least one configuration has
                    // a configuration parameter.
                    if (repository.Configurations.Any(x => x.Item.ConfigurationParameter != null))
                    {
                        var configurations = repository.Configurations.Select(x => x.Item).ToList();

                        configurations.RemoveAll(x => string.IsNullOrWhiteSpace(x.GUID) || x.GUID == "-1" || x.ConfigurationParameter == null);

                        if (!configurations.IsNullOrEmptyIList())
                        {
                            foreach (var config in configurations)
                            {
                                var configurationVm = new DisplayModel<IConfiguration>(config.GUID, config.ConfigurationName, config);
                                configurationVms.Add(configurationVm);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            try
            {
                // QR/barcode configurations are looked up by the built-in category name; a null
                // result is treated like an empty list.
                var configurations = QrBarcodeConfiguration.GetAllConfigurations(cat.GetBuiltInCategory().ToString())?.Result;

                if (!configurations.IsNullOrEmptyIList())
                {
                    if (configurations.Any(x => x.MarkParameter != null))
                    {
                        configurations.RemoveAll(x => string.IsNullOrWhiteSpace(x.GUID) || x.GUID == "-1" || x.MarkParameter == null);

                        if (!configurations.IsNullOrEmptyIList())
                        {
                            foreach (var config in configurations)
                            {
                                var configurationVm = new DisplayModel<IConfiguration>(config.GUID, config.ConfigurationName, config);
                                configurationVms.Add(configurationVm);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return configurationVms;
        }

        /// <summary>
        /// Creates a blank grid row with no category or configuration chosen, drawing its choices
        /// from the loaded lists; returns null when the categories have not been loaded yet.
        /// </summary>
        public MapToItemViewModel<Category, IConfiguration> AddNewItem()
        {
            MapToItemViewModel<Category, IConfiguration> vmAdded = null;

            try
            {
                if (_categoriesVms != null)
                {
                    vmAdded = new MapToItemViewModel<Category, IConfiguration>(_categoriesConfigurations, _categoriesVms, null, null);
                }
            }
            catch
            {
                // ignored
            }

			return vmAdded;
        }
        #endregion Methods

    }
}
