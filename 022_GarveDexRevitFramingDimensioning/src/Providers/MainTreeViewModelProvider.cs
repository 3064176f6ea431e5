/*
 * Builds the configuration tree window and its MainTreeViewModel on each Provide call: a new
 * window, event aggregator, tree view model and configuration selection, with dimension types read
 * from the document of the view that ItemsProvider gives. SetTaskExecutor and
 * SetupModifyDimensions change fields that only Provide reads, so they take effect only when
 * called before it. With load set, the selection loads the configuration from LastConfigProvider
 * once the main view model exists.
 */
using System.IO;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.UserProficiencySettings;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Prism.Events;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// Makes the smart dimensions configuration tree window with its view models, reading the configurations of the
    /// configuration folder; with load, the last used one is chosen at once.
    /// </summary>
    public class MainTreeViewModelProvider
    {
        private readonly ItemsProvider _itemsProvider;
        private readonly IViewInitializer _viewInitializer;
        private readonly bool _load;
        private readonly bool _setupForMeasureConfig;
        private ActionExecutor _taskExecutor;
        /// <summary>
        /// The key passed to TreeConfigMainWindow; SetupModifyDimensions replaces it with
        /// "ModifyDimensions".
        /// </summary>
        private string _windowGuid = "SmartDimensionsConfiguration";

        public MainTreeViewModelProvider(ItemsProvider itemsProvider, IViewInitializer viewInitializer = null, bool load = false, bool setupForMeasureConfig = false)
        {
            _itemsProvider = itemsProvider;
            _viewInitializer = viewInitializer;
            _load = load;
            _setupForMeasureConfig = setupForMeasureConfig;
        }

        /// <summary>The executor that the window's Apply and Update run their action through.</summary>
        public void SetTaskExecutor(ActionExecutor taskExecutor) => _taskExecutor = taskExecutor;

        /// <summary>The window is one of its own while dimensions are modified.</summary>
        public void SetupModifyDimensions() => _windowGuid = "ModifyDimensions";

        public MainTreeViewModel Provide()
        {
            var view = new TreeConfigMainWindow(_windowGuid);
            TreeConfigWindowHelper.SetTemplateDictionaries(view);
            // A new aggregator for each Provide call goes to the tree view model, the
            // configuration selection and the main view model, so those three share it and windows
            // built by separate calls do not.
            var eventAggregator = new EventAggregator();
            var document = _itemsProvider.ViewProvider.Provide().Document;
            var tabProviderFactory = new TreeViewTabProviderFactory(new DimensionTypesRepository(document), _setupForMeasureConfig);
            // The value provider maps every rule to an empty string.
            var treeViewModel = new TreeViewModel(view, tabProviderFactory, new FucValueProvider<MeasureRule, string>(rule => string.Empty), eventAggregator, _setupForMeasureConfig);
            var configurationSelection = new TreeConfigurationSelectionViewModel(_itemsProvider.MeasureConfigRepository, eventAggregator);
            // The user proficiency settings are kept in an XML file in the configurations
            // location.
            var userProficiencyRepository = new XmlFileRepository<UserProficiencySettingsModel>(
                Path.Combine(_itemsProvider.ConfigurationsLocationProvider.Provide(), "UserProficiencySmartDimensions.xml"));

            // A null view initializer becomes an EmptyViewInitializer; _taskExecutor goes in as it
            // stands now, and it is null if SetTaskExecutor has not been called.
            var mainTreeViewModel = new MainTreeViewModel(view, treeViewModel, configurationSelection, _viewInitializer ?? new EmptyViewInitializer(), eventAggregator, userProficiencyRepository, _taskExecutor);
            if (_load)
            {
                // Load runs on the same selection instance the main view model was given, after
                // that view model is built.
                configurationSelection.Load(_itemsProvider.LastConfigProvider.Provide());
            }
            return mainTreeViewModel;
        }
    }
}
