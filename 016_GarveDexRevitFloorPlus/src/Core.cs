using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using GarveDex.Revit.Licensing;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using GarveDex.ElementExtentions;
using GarveDex.Global;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Workshop;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Dimensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// Runs the action of a FloorPlus command (its class name, as a rule) behind the licence check.
    /// </summary>
    public class Core
    {
        private readonly ICommandStart _commandStart;

        public Core()
        {
        }

        /// <summary>
        /// A Core that runs <paramref name="commandStart"/> as its action.
        /// </summary>
        public Core(UIApplication uiApp, ICommandStart commandStart, string transactionName)
        {
            UiApp = uiApp;
            _commandStart = commandStart;
            TransactionName = transactionName;
        }

        public UIApplication UiApp { get; set; }

        public string Action { get; set; }

        /// <summary>
        /// Name of the transaction group the action runs in.
        /// </summary>
        public string TransactionName { get; set; }

        /// <summary>
        /// False for an action that must run outside a transaction (one that opens a view).
        /// </summary>
        public bool IsStartTransaction { get; set; } = true;

        /// <summary>
        /// The CLT tool's callback, where the action is started from that tool.
        /// </summary>
        public System.Action CalledFromCLT { get; set; }

        public Result Result { get; private set; } = Result.Failed;

        /// <summary>
        /// Checks the licence, then runs the action; a refused licence leaves the Result Failed.
        /// </summary>
        public void Start()
        {
            if (!LicenseCheck.Check(CurrentComponentId.Id, CurrentComponent.Component.DisplayName))
            {
                Result = Result.Failed;
                return;
            }
            StartProtected();
        }

        /// <summary>
        /// Runs the action without the licence check, in a transaction group that is kept where the
        /// action succeeds and rolled back where it does not.
        /// </summary>
        public void StartProtected()
        {
            var result = Result.Failed;
            var group = IsStartTransaction ? new TransactionGroup(UiApp.ActiveUIDocument.Document, TransactionName) : null;
            group?.Start();
            try
            {
                if (_commandStart != null)
                {
                    result = _commandStart.Start(UiApp);
                }
                else
                {
                    RunAction(ref result);
                }
            }
            finally
            {
                if (group != null)
                {
                    if (result == Result.Succeeded)
                    {
                        group.Assimilate();
                    }
                    else
                    {
                        group.RollBack();
                    }
                }
            }
            Result = result;
        }

        public static string GetTooltip(string key)
        {
            return Localization.GetString(key + "Tooltip");
        }

        /// <summary>
        /// Runs the framing engine's entry point of the action, with the floor tool's settings in force, in the one
        /// transaction that the engine commits between its steps (none for an action that runs outside transactions).
        /// </summary>
        private void RunAction(ref Result result)
        {
            var uiDoc = UiApp.ActiveUIDocument;
            FloorToolIdentity.SetStaticFields(uiDoc.Document);
            if (IsStartTransaction)
            {
                GlobalTransaction.Transaction = new Transaction(uiDoc.Document, TransactionName);
                GlobalTransaction.StartTransaction();
            }
            try
            {
                switch (Action)
                {
                    case nameof(cAddDetailsOnVerticalFace):
                    case nameof(cDeleteDetailsOnVerticalFace): GlobalTransaction.CommitOnlyTransaction(); result = DetailsOnVerticalFace(uiDoc); break;
                    case nameof(cFramingConfiguration): result = MultiHostMiscServices.OpenFramingConfigurationWindow(uiDoc.Document); break;
                    case nameof(cCreateAssembly): GlobalTransaction.CommitOnlyTransaction(); result = FrameAssemblyCreator.Create(UiApp).CreateAssembly(); break;
                    case nameof(cCutWithBeamEnds): result = new CutWithBeamEnds(uiDoc).CutBeamEnds(); break;
                    case nameof(cFrameHostNumbering): result = SortMarkCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()); break;
                    case nameof(cPartNumbering): result = SortMarkCategory(BuiltInCategory.OST_Parts); break;
                    case nameof(cElementsBatchNumbering): result = ElementBatchNumberingConfig.ShowForFramingIntegration(UiApp); break;
                    case nameof(cSelectSameFramesInLevel): result = MultiHostSelectionService.SelectSameFramesByLevel(uiDoc); break;
                    case nameof(cSelectFrameHostsInLevel): result = MultiHostSelectionService.SelectFramedHostInFramesByLevel(uiDoc); break;
                    case nameof(cFrameWall):
                    case nameof(cFrameWallEnds): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Frame); break;
                    case nameof(Commands.Frame.cFrameAllLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerTypeUtils.GetAllLayersToFrame()); break;
                    case nameof(Commands.Frame.cFrameAllAditionalLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerTypeUtils.GetAllLayersToFrame().Where(x => x != FrameLayerType.Frame).ToArray()); break;
                    case nameof(cAddSecondaryFrame): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.SecondaryFrame); break;
                    case nameof(cFrameNailerLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Nailer); break;
                    case nameof(cFrameSidingLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Siding, FrameLayerType.VerticalSiding); break;
                    case nameof(Commands.IdenticalHosts.cFrameSimilarAllLayers): result = SimilarHostFramer.PromptToFrameIdentical(uiDoc, TransactionName, true); break;
                    case nameof(cUpdateFrame): result = new MultiHostFrameUpdater(uiDoc).UpdateFrame(); break;
                    case nameof(cCopyAndAddToFrame): result = CopyToFrameService.CopyAndAddToFrame(uiDoc); break;
                    case nameof(cAddCopiedElementToFrame): result = CopyToFrameService.AddCopiedElement(uiDoc, true); break;
                    case nameof(cSplitTopBottomPlate): result = TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(uiDoc); break;
                    case nameof(cDeleteTopBottomPlateSplits): result = TopBottomPlateSplitManager.PromptToDeleteSplits(uiDoc); break;
                    case nameof(Commands.Assembly.cOpenSheet): result = OpenAssemblySheetView.PromptToOpenAssemblySheetView(uiDoc, true); break;
                    case nameof(cEditElements): result = ShowMenu(EditElementsViewModel.Disposed, () => new EditElementsViewModel()); break;
                    case nameof(cShowAlignElementsFloatingMenu): result = ShowMenu(AlignElementsViewModel.Disposed, () => new AlignElementsViewModel()); break;
                    case nameof(cShowSplitElementsFloatingMenu): result = ShowMenu(SplitElementsViewModel.Disposed, () => new SplitElementsViewModel()); break;
                    case nameof(cShowBraceElementsFloatingMenu): result = ShowMenu(AddModifyBracingViewModel.Disposed, () => new AddModifyBracingViewModel()); break;
                    case nameof(cShowDetailsFloatingMenu): result = ShowMenu(AddModifyDetailsViewModel.Disposed, () => new AddModifyDetailsViewModel()); break;
                    case nameof(cLoadFamiliesAndSchedules): result = LoadFamiliesAndSchedules(); break;
                    case nameof(cOpenLibrary): result = OpenLibrary(); break;
                    case nameof(cSheathingConfigurationForm): result = SheathingConfigurationVM.ShowPartConfigurationWindow(UiApp); break;
                    case nameof(cNonSheathingPartConfigurationForm): result = PartConfigurationVM.ShowPartConfigurationWindow(UiApp); break;
                    case nameof(cCreateDetailViews): result = CreateDetailViews(uiDoc); break;
                    case nameof(cPurgeFreeDetailViews):
                        new DetailViewMakeshiftAssemblyPurger(uiDoc.Document).PurgeViewsWithNoHost(DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(uiDoc.Document), true);
                        result = Result.Succeeded;
                        break;
                    case nameof(cAutoAddBracesBetweenTwo): result = new BracingBetweenTwoCreator(uiDoc).PromptToCreateBracingBetweenTwo(); break;
                    case nameof(cAddExternalFreeFrameElement): result = new AddFreeExternalFrameElementService(uiDoc).PromtToAddExternalFreeFrameElement(); break;
                    case nameof(cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional): result = new AddFreeExternalFrameElementService(uiDoc).PromtToRemoveExternalFreeFrameElement(); break;
                    case nameof(cChangeToDefaultWallFraming): result = new GarveDex.Revit.FramingExtensions4D.Classes.DefaultFrameSettignsApplyer(uiDoc).ChangeWallFramingToDefault(); break;
                    case nameof(cChageAdditionalElements):
                        result = MultiHostMiscServices.PromptToAdditionalElement(uiDoc, new MultiHostMiscServices.ModifyAdditionalCaptions
                        {
                            ModifyAdditionalStud = Ac.Mui.Localization.GetString("cModifyVerAdditionalElement"),
                            ModifyAdditionalSupportStud = Ac.Mui.Localization.GetString("cModifyAdditionalSupportStud"),
                            ModifyAdditionalHorizontal = Ac.Mui.Localization.GetString("cModifyAdditionalElement")
                        });
                        break;
                    case nameof(cSaveOpeningConfiguration): result = MultiHostMiscServices.SaveOpeningConfigFromFrame(uiDoc); break;
                    case nameof(cSaveFramingAsConfiguration): result = MultiHostMiscServices.SaveConfigFromFrame(uiDoc); break;
                    case nameof(Commands.Modify.cModifyFrame): result = MultiHostMiscServices.ModifyFrame(uiDoc); break;
                    case nameof(cChangeFramingParametersDEBUG): result = MultiHostMiscServices.PromptToChangeFramingParameters(uiDoc); break;
                    case nameof(cChageWallJoinTParametersDEBUG): result = MultiHostMiscServices.PromptToChangeWallJoin(uiDoc); break;
                    case nameof(cUpdatePartsParameters): result = PartGabaritSetter.PromptToSetDimensions(uiDoc); break;
                    case nameof(cResetParts): result = PartResetManager.PromptToResetParts(uiDoc, false); break;
                    case nameof(cResetPartsNotPredefinedToBeFramed): result = PartResetManager.PromptToResetParts(uiDoc, true); break;
                    case nameof(cResetAllParts): result = PartResetManager.ResetAllParts(uiDoc.Document); break;
                    case nameof(cApplySheathing): result = new SheathingManager(uiDoc.Document).PromptToApply(uiDoc); break;
                    case nameof(cSplitParts): result = new PartManager(uiDoc.Document).PromptToApply(uiDoc); break;
                    case nameof(cSplitOnePartOnTheFly): result = SinglePartSplitter.PromptToSplit(uiDoc); break;
                    case nameof(Commands.Sheathing.cModifyPartSplit): result = SheathingPartManagerBase.PromptToModifyPartSplit(uiDoc, false); break;
                    case nameof(Commands.Sheathing.cModifySheathingPanelingOpenings): result = SheathingPartManagerBase.PromptToModifyPartSplit(uiDoc, true); break;
                    case "cShowAddModifyElementsFloatingMenu": result = ShowMenu(AddModifyElementsViewModel.Disposed, () => new AddModifyElementsViewModel(UiApp)); break;
                }
            }
            finally
            {
                GlobalTransaction.CommitOnlyTransaction();
                FloorToolIdentity.UnSetStaticFields();
            }
        }

        /// <summary>
        /// Makes and updates the free detail views of the hosts that the user picks (framed or not), by the workshop
        /// configuration of the assemblies, each view linked to its host.
        /// </summary>
        private Result CreateDetailViews(UIDocument uiDoc)
        {
            var hosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);
            if (hosts.Count == 0)
                return Result.Cancelled;
            var configuration = new FrameAssemblyConfigurationSystem(UiApp).GetAssemblyConfigFramingTools(hosts) as DefaultWorkShopmanager;
            return configuration == null
                ? Result.Cancelled
                : new DetailViewMakeshiftAssemblyUpdater(UiApp, configuration, null, GlobalTransaction.Transaction,
                    SmartDimensionsAvailableParametersProvider.Create(uiDoc.Document)).UpdateVirtualAssemblies(hosts);
        }

        /// <summary>
        /// Loads the library catalogs that the user picks, and their schedules, into the document, in the action's
        /// transaction (its own method: the dialog's types are WPF's).
        /// </summary>
        private Result LoadFamiliesAndSchedules()
        {
            return new LoadFramingTypesFromLibraryService(UiApp, GlobalTransaction.Transaction).LoadFamiliesFromLibrary();
        }

        /// <summary>
        /// Adds or deletes the details on vertical faces; a method of its own, so that compiling RunAction loads no WPF type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result DetailsOnVerticalFace(UIDocument uiDoc) =>
            Action == nameof(cAddDetailsOnVerticalFace)
                ? new AdditionalDetailsService().PromptToAddDetails(uiDoc, TransactionName)
                : AdditionalDetailsService.PromptToDeleteDetails(uiDoc);

        /// <summary>
        /// Opens Revit's load family dialog at the family library of the tool.
        /// </summary>
        private Result OpenLibrary()
        {
            new CustomLoadFamilyDefaultPath(UiApp.Application).SetAsFirst(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase());
            new GarveDex.CommonControls.LoadFamilies.OpenLoadFamilyRevitWindow(UiApp).Open();
            return Result.Succeeded;
        }

        /// <summary>
        /// Shows the floating menu of the view model, where no menu of its kind is open (its view model's Disposed
        /// stays false from its making until its menu closes).
        /// </summary>
        private Result ShowMenu(bool noneOpen, Func<IMovableMenuViewMainVM> createViewModel)
        {
            if (noneOpen)
            {
                new MovableMenuView(createViewModel(), UiApp).Show();
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Numbers the elements of the category (the selected ones, where more than one is) by the sort and mark
        /// configuration of the user's folder that the sort and mark form chooses, in the action's transaction.
        /// </summary>
        private Result SortMarkCategory(BuiltInCategory bic)
        {
            var path = SortMarkLink.GetUserSortMarkPath();
            QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = () => path;
            var doc = UiApp.ActiveUIDocument.Document;
            var data = MarkingController.Init(new DocumentContainer(UiApp, false, true))
                .SetAnalysisCategory(Category.GetCategory(doc, bic))
                .InitializeDataForMarking(true);
            if (data == null)
            {
                MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageNoElementsOfCategory", ""), LabelUtils.GetLabelFor(bic)));
                return Result.Cancelled;
            }
            var parameterName = string.Empty;
            return MarkingController.SortNew(UiApp, data, ref parameterName, out _, path, path) == FormExitCodes.Sorted
                ? Result.Succeeded
                : Result.Cancelled;
        }
    }
}
