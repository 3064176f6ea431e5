/*
 * Runs the Smart Dimensions command for a selection. It checks the active view, the configuration
 * folder and the selection, then lets the user pick a measure configuration in a modal dialog. It
 * then measures the chosen elements and stores the resulting dimensions, text notes and tags in
 * one Revit transaction. Control passes from the items provider built at start, through the
 * dialog's view model (which yields the selected configuration name), to the repository lookup,
 * the measurer and three persisters. The elements provider is queried several times with a flag,
 * and the same configuration object feeds the builder, the measurement manager and every
 * persister.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Common.ExtensionMethods;
using GarveDex.Common.UI;
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Application;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.DataAccess;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Starts
{
    internal class DimensionElements : ICommandStart
    {
        /// <summary>
        /// The boolean argument chooses whether elements from linked models are included; the
        /// configuration's MeasureElementsFromLinkedModels setting is passed as that argument once
        /// a configuration is chosen.
        /// </summary>
        private readonly IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> _elementsProvider;
        /// <summary>
        /// Passed unchanged to the dimension and text note persisters at the end of Start.
        /// </summary>
        private readonly bool _saveDimensionWithElements;
        /// <summary>
        /// May be null; handed to ItemsProviderFactory.Create, which supplies every repository and
        /// provider used in Start.
        /// </summary>
        private readonly string _configurationPath;

        internal DimensionElements(IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> elementsProvider, bool saveDimensionWithElements, string configurationPath = null)
        {
            _elementsProvider = elementsProvider;
            _saveDimensionWithElements = saveDimensionWithElements;
            _configurationPath = configurationPath;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            
            // Dimensioning is refused in 3D views before anything else runs, so no dialog opens
            // and no transaction starts.
            if(itemsProvider.ViewProvider.Provide().ViewType == ViewType.ThreeD)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageCannotDimensionIn3dViews"), Localization.GetString("captionFailed"));
                return Result.Failed;
            }

            if (itemsProvider.ConfigurationsLocationProvider.Provide() == null)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageConfigPathIsInvalidOrDoesntExist"), Localization.GetString("captionPath"));
                return Result.Failed;
            }

            // Both variants are checked because the configuration, which decides whether linked
            // elements count, is not known yet; the command stops here only when neither own nor
            // linked elements are found.
            if (!_elementsProvider.Provide(false).Any() && !_elementsProvider.Provide(true).Any())
            {
                new MessageDialogService().ShowOkDialogWithImage(Localization.GetString("smartDimensions", "smartDimensions"), Localization.GetString("noElementsSelected", "noElementsSelected"), MessageDialogResult.O, null);
                return Result.Failed;
            }

            IRepository<MeasureConfiguration> measureConfigRepository = itemsProvider.MeasureConfigRepository;

            var configSelectionViewModel = new ConfigurationSelectionMainViewModel(itemsProvider.AvailableConfigurationRepository, new MainTreeViewModelProvider(itemsProvider, load: true, setupForMeasureConfig: true), itemsProvider.LastConfigProvider); 
            configSelectionViewModel.SetSmartDimensionsTexts();
            
            var mainwindow = new ConfigurationSelectionMainView(configSelectionViewModel, new ViewPositionInitializer());
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mainwindow, "DimensionElements.xml", false, true);

            var r = mainwindow.ShowDialog();
            // A false dialog result ends the command as cancelled before anything is saved or
            // measured.
            if (!(bool)r)
            {
                return Result.Cancelled;
            }

            string selectedConfig = configSelectionViewModel.SelectedConfiguration;
            Maybe<MeasureConfiguration> configuration = measureConfigRepository.Get(selectedConfig);
            IEnumerable<ElementOrLinkedElement> elementsToMeasure = Enumerable.Empty<ElementOrLinkedElement>();
            // When the repository returns no configuration, elementsToMeasure stays empty and the
            // selection check below is skipped.
            if (configuration?.Value != null)
            {
                // Re-queries the selection with the chosen configuration's linked-model setting.
                // For example, a selection made only of linked elements passes the first check but
                // yields nothing here when the setting is false, and the command then fails.
                elementsToMeasure = _elementsProvider.Provide(configuration.Value.Settings.TotalMeasureDetails.MeasureElementsFromLinkedModels);

                if (!elementsToMeasure.Any())
                {
                    new MessageDialogService().ShowOkDialogWithImage("Smart Dimensions", "No elements selected. Please select elements in the view to apply the command.", MessageDialogResult.O, null);
                    return Result.Failed;
                }
            }

            // The last-used configuration is saved before the transaction starts, so it is
            // recorded even if measuring later throws.
            configuration.Do((MeasureConfiguration config) =>
                                            {
                                                itemsProvider.AppSettingsRepository.Save(new AppSettings
                                                {
                                                    Name = "AppSettings",
                                                    LastUsedConfiguration = config.ID,
                                                    LastUsedConfigurationName = config.Name
                                                });
                                            });

            // Migration runs before the builder, the measurement manager and the persisters read
            // the configuration, so they all work on the migrated configuration.
            configuration?.Value?.MigrateCreateTextNotesTagsFromOldToNew();
            var elementMeasureBuilder   = itemsProvider.ElementMeasureBuilderByConfigFactory;
            
            var measutementManagerFactory = new MeasurementManagerFactoryByConfig(itemsProvider.ViewProvider);
            
            // Measuring and all persisting share this one transaction and a single commit. If an
            // exception leaves it uncommitted, disposing it at the end of the using block rolls
            // the model changes back.
            using (Transaction transaction = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("dimensionElementsInView")))
            {
                transaction.Start();

                IList<Dimension> dimensions = new List<Dimension>();
                configuration.Do((MeasureConfiguration config) => 
                {
                    var dimensionPersister = new DimensionPersister(config, itemsProvider.DimensionGroupRepository);
                    
                    List<Element> textNotes;

                    // MeasureElements returns the created dimensions and hands back text notes and
                    // tags through out parameters; the last argument comes from the
                    // configuration's MoveOutIntersectedDimensionText setting.
                    dimensions = itemsProvider.ElementMeasurerGeneric.MeasureElements(
                        elementsToMeasure,
                        elementMeasureBuilder.Create(configuration.Value),
                        measutementManagerFactory.Create(config.Settings),
                        itemsProvider.ParametersProvider,
                        out var textNotesOut,
                        out var tags, true, true, true, null, config.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

                    textNotes = textNotesOut;

                    // SaveDimensions has to run first, because its result is passed to the text
                    // note and tag persisters so that their records refer to the same saved
                    // dimensions.
                    var did = dimensionPersister.SaveDimensions(dimensions, elementsToMeasure.Select(e => e.GetElementAndDocument()), _saveDimensionWithElements);

                    var textNotesPersister = new TextNotesPersister(config, itemsProvider.TextNoteGroupEntityRepository);
                    textNotesPersister.Save(textNotes, elementsToMeasure.Select(e => e.GetElementAndDocument()), _saveDimensionWithElements, did);

                    // Tags are persisted only when measuring produced any.
                    if (tags.Any())
                    {
                        new TagsPersister(config, itemsProvider.TagEntityRepository).Save(tags, did);
                    }
                });

                transaction.Commit();
            }

            return Result.Succeeded;
        }
    }
}
