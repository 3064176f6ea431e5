/*
 * Lets the user pick an existing dimension, looks up the dimension group and measure configuration
 * stored with it, and opens the configuration tree view so the dimensions can be regenerated from
 * that configuration. Start checks, in turn, the configuration folder, the picked element, the
 * stored group and its configuration. It then builds the tree view model around a repository made
 * for that configuration's name and attaches a modify action. When invoked, the action updates the
 * dimensions inside a transaction and then swaps the captured element for the first dimension of
 * the newly created group, so a later run works on the regenerated dimension.
 */
using Ac.Mui;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Common.Monads;
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Service;
using GarveDex.Revit.FramingDimensioning.Common.Messaging;
using GarveDex.Revit.FramingDimensioning.Common.Pickers.Filters;
using GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using GarveDex.BimCore.Services.ElementProviders;
using GarveDex.ElementUtils;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Starts
{
    public class ModifyDimensions : ICommandStart
    {
        private readonly string _configurationPath;
        /// <summary>
        /// Either set through SetActionExecutor before Start or created in Start on first need;
        /// once set, it is reused by later Start calls on the same instance.
        /// </summary>
        private ActionExecutor _actionExecutor;

        public ModifyDimensions(string configurationPath = null)
        {
            _configurationPath = configurationPath;
        }

        public void SetActionExecutor(ActionExecutor actionExecutor) => _actionExecutor = actionExecutor;

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);

            if (itemsProvider.ConfigurationsLocationProvider.Provide() == null)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageConfigPathIsInvalidOrDoesntExist"), Localization.GetString("captionPath"));
                return Result.Failed;
            }

            // The picker is filtered to Dimension elements, and a null pick ends the command as
            // cancelled.
            var elementPicker = new ElementPicker(uiApp.ActiveUIDocument, new TypeSelectionFilter<Dimension>());
            var configrepository = itemsProvider.MeasureConfigRepository;
            var dimensionGroupRepository = itemsProvider.DimensionGroupRepository;
            var messenger = itemsProvider.Messenger;
            
            Element element = elementPicker.PickElement();
            if (element == null)
            {
                return Result.Cancelled;
            }

            // Reads the string entity stored on the picked dimension; when none exists it falls
            // back to the empty Guid string, so the group lookup below still receives a parseable
            // Guid.
            var oldDimensionId = new EntityRepository<string>(new ElementProvider<Element>(element)
                                            , o => Guid.Parse(o))
                                                    .Get().FirstOrDefault() ?? Guid.Empty.ToString();

            // Parsing and reformatting the Guid turns the stored text into the standard lowercase
            // hyphenated form before it is used as the repository key.
            DimensionGroup dimensionGroup = dimensionGroupRepository.Get(Guid.Parse(oldDimensionId).ToString()).Value;
            // A group whose ConfigID is the empty Guid is treated the same as a missing group.
            if (dimensionGroup == null || dimensionGroup.ConfigID == Guid.Empty)
            {
                messenger.ShowMessage(Localization.GetString("messageDimensionDoesNotHaveAnyConfig"), Localization.GetString("captionNotFound"));
                return Result.Failed;
            }

            var getConfigRepository = new OneItemRepository<MeasureConfiguration>(configrepository, dimensionGroup.ConfigName);
            // A missing configuration returns Cancelled, while a missing group above returns
            // Failed.
            if (!getConfigRepository.Get(dimensionGroup.ConfigName).HasValue)
            {
                messenger.ShowMessage(Localization.GetString("messageConfigNotFound"), Localization.GetString("captionNotFound"));
                return Result.Cancelled;
            }

            var mainTreeViewModelProvider = new MainTreeViewModelProvider(itemsProvider, new CenterScreenViewPositionInitalizer(), load: true, setupForMeasureConfig: true);
            if(_actionExecutor == null)
            {
                _actionExecutor = new ActionExecutor(uiApp);
            }

            // The executor and the modify-dimensions setup are set on the provider before Provide
            // builds the view model.
            mainTreeViewModelProvider.SetTaskExecutor(_actionExecutor);
            mainTreeViewModelProvider.SetupModifyDimensions();

            var mainTreeViewModel = mainTreeViewModelProvider.Provide();
            // Swapping in the one-configuration repository points the selection at the
            // configuration stored with the picked dimension.
            mainTreeViewModel.ConfigurationSelectionViewModel.ChangeRepository(getConfigRepository);
            var modifyDimensionAction = ModifyDimensionsAction(uiApp, itemsProvider, dimensionGroupRepository, messenger, element, mainTreeViewModel);
            mainTreeViewModel.SetupModifyDimensions(modifyDimensionAction);

            // The update itself runs through the attached action; Start only maps the view's
            // result, false to Cancelled and true to Succeeded.
            if (!mainTreeViewModel.ShowView())
            {
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Builds the closure handed to the view model. The closure captures element, and
        /// reassigning it at the end changes what the next invocation measures, because the
        /// DimensionManager is rebuilt from element on every call.
        /// </summary>
        private Action ModifyDimensionsAction(UIApplication uiApp
                                                            , ItemsProvider itemsProvider
                                                            , IRepository<DimensionGroup> dimensionGroupRepository
                                                            , IMessenger messenger
                                                            , Element element
                                                            , MainTreeViewModel viewModel) 
            => 
                                        new Action(() =>
                                        {
                                            var dimensionManager = new DimensionManager(new EntityRepository<string>(new ElementProvider<Element>(element)
                                                        , o => Guid.Parse(o))
                                                                , dimensionGroupRepository
                                                                ,itemsProvider.TextNoteGroupEntityRepository 
                                                                , itemsProvider.TagEntityRepository 
                                                                , messenger);

                                            // Snapshot of all groups before the update;
                                            // UpdateMissingOldGrouopDimensionElement compares
                                            // against it to find the group the update adds.
                                            var dgOld = dimensionGroupRepository.Get();

                                            using (Transaction transaction = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("modifyDimensions")))
                                            {
                                                transaction.Start();

                                                // The measure configuration is read from the view
                                                // model at invocation time, so whatever
                                                // configuration is selected in the view then is the
                                                // one applied.
                                                dimensionManager.Update(viewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model
                                                                        , itemsProvider.ElementMeasurerGeneric
                                                                        , itemsProvider.ElementMeasureBuilderByConfigFactory
                                                                        , itemsProvider.ParametersProvider);
                                                transaction.Commit();
                                            }

                                            // Runs after the commit, so the repository already
                                            // holds any group written by the update.
                                            element = UpdateMissingOldGrouopDimensionElement(uiApp, dimensionGroupRepository, element, dgOld);
                                            
                                        });

        /// <summary>
        /// Returns the element of the first dimension id in the first group whose ID is absent from
        /// the snapshot, and returns the passed element unchanged when no new group appeared. For
        /// example, with groups A and B before and A, B and C after, the first dimension id stored
        /// in C is resolved in the active document.
        /// </summary>
        private static Element UpdateMissingOldGrouopDimensionElement(UIApplication uiApp, IRepository<DimensionGroup> dimensionGroupRepository, Element element,
                                                                        List<DimensionGroup> dgOld)
        {
            var dimension = dimensionGroupRepository.Get()
                                                                        .Where(x => !x.ID.In(dgOld.Select(y => y.ID).ToArray()))
                                                                        .FirstOrDefault();

            // if it was an 'Update', there's will be a new entry 
            if (dimension != null)
            {
                // FirstOrDefault gives 0 when the new group lists no dimensions.
                long oldDimension = dimension.Dimensions.FirstOrDefault();

                element = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, oldDimension);
            }

            return element;
        }
    }
}
