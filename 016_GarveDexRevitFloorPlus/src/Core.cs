/*
 * Runs a FloorPlus command's work behind a licence check, inside an undo group, and reports how it
 * ended. A command fills UiApp, Action and TransactionName (or uses the constructor with an
 * ICommandStart), calls Start, and reads Result afterwards. StartProtected opens a
 * TransactionGroup on the active document, runs either the ICommandStart or RunAction, then
 * assimilates the group on Succeeded and rolls it back otherwise. RunAction maps the Action string
 * to one framing engine call, with FloorToolIdentity's static fields set and a Transaction placed
 * in the static GlobalTransaction for the duration, and clears both in its finally block.
 */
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
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.CommonControls.Services;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingExtensions4D.Classes.TrimExtend;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FloorPlus.AdditionalElements;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using GarveDex.Revit.Extentions.PartAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.AlignStuds;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align;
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
        /// <summary>
        /// Set only by the three-argument constructor; when it is not null, StartProtected runs it
        /// in place of the Action switch, so Action is ignored.
        /// </summary>
        private readonly ICommandStart _commandStart;

        /// <summary>
        /// Leaves _commandStart null, so the work is chosen by Action; every command class shown
        /// uses it with an object initializer that sets UiApp, Action and TransactionName before
        /// Start.
        /// </summary>
        public Core()
        {
        }

        /// <summary>
        /// A Core that runs <paramref name="commandStart"/> as its action.
        /// </summary>
        public Core(UIApplication uiApp, ICommandStart commandStart, string transactionName)
        {
            // IsStartTransaction keeps its default true, so this route also runs inside a
            // transaction group; Action stays null, so a null commandStart would fall to the
            // switch with no case matched, leaving Result Failed.
            UiApp = uiApp;
            _commandStart = commandStart;
            TransactionName = transactionName;
        }

        /// <summary>
        /// Needs an active UI document when Start runs: the group, the transaction and every
        /// handler use UiApp.ActiveUIDocument.
        /// </summary>
        public UIApplication UiApp { get; set; }

        /// <summary>
        /// Matched by exact, case-sensitive string against the case labels in RunAction, most of
        /// them nameof a command class; a name with no case leaves the result Failed, so the group
        /// is rolled back.
        /// </summary>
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

        /// <summary>
        /// Failed until StartProtected reaches its last line; if the action throws, the exception
        /// passes that line and Result keeps its earlier value.
        /// </summary>
        public Result Result { get; private set; } = Result.Failed;

        /// <summary>
        /// Checks the licence, then runs the action; a refused licence leaves the Result Failed.
        /// </summary>
        public void Start()
        {
            // A refused licence opens no transaction group and runs nothing.
            if (!LicenseCheck.Check(CurrentComponentId.Id, CurrentComponent.Component.DisplayName))
            {
                // Set explicitly rather than left at the default, so a Core that already succeeded
                // once reports Failed on a later refused run.
                Result = Result.Failed;
                return;
            }
            // StartProtected is public too, so a caller that has already checked the licence can
            // skip this check.
            StartProtected();
        }

        /// <summary>
        /// Runs the action without the licence check, in a transaction group that is kept where the
        /// action succeeds and rolled back where it does not.
        /// </summary>
        public void StartProtected()
        {
            // Starts as Failed so that an exception thrown by the action, which skips every
            // assignment below, still leads the finally block to roll the group back.
            var result = Result.Failed;
            // With IsStartTransaction false no group is made, so nothing here rolls back what the
            // action commits on its own.
            var group = IsStartTransaction ? new TransactionGroup(UiApp.ActiveUIDocument.Document, TransactionName) : null;
            // Null-conditional: with no group nothing is started, and the finally block below
            // skips assimilate and rollback for the same reason.
            group?.Start();
            try
            {
                // The ICommandStart route skips RunAction entirely: FloorToolIdentity's fields are
                // not set and no transaction is placed in GlobalTransaction, so that command opens
                // its own transactions within the group.
                if (_commandStart != null)
                {
                    result = _commandStart.Start(UiApp);
                }
                else
                {
                    // By ref, so a switch with no matching case leaves the Failed set above.
                    RunAction(ref result);
                }
            }
            finally
            {
                if (group != null)
                {
                    // Only Succeeded keeps the work: Cancelled and Failed both roll the group
                    // back, so an action that changed the model and then returned Cancelled leaves
                    // no trace.
                    if (result == Result.Succeeded)
                    {
                        // Assimilate merges the group's committed transactions into one undo
                        // entry, named by TransactionName.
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

        /// <summary>
        /// Looks up the key with Tooltip appended: the key cSplitParts reads the localized string
        /// cSplitPartsTooltip.
        /// </summary>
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
            // Set before any handler runs and cleared in the finally block below, so the engine
            // sees the floor tool's settings only during this action, even when a handler throws.
            FloorToolIdentity.SetStaticFields(uiDoc.Document);
            if (IsStartTransaction)
            {
                // Opened inside the group that StartProtected started, and stored in the static
                // GlobalTransaction so that handlers and helpers such as CreateDetailViews and
                // LoadFamiliesAndSchedules reach it without a parameter.
                GlobalTransaction.Transaction = new Transaction(uiDoc.Document, TransactionName);
                GlobalTransaction.StartTransaction();
            }
            try
            {
                // Each case sets result from one handler; cases stacked without a body, such as
                // cAddDetailsOnVerticalFace and cDeleteDetailsOnVerticalFace, share a handler, and
                // the string literal labels must match Action character for character.
                switch (Action)
                {
                    case nameof(cAddDetailsOnVerticalFace):
                    // Commits the action's transaction before the handler starts, as is also done
                    // before the assembly creators and the dimensioning plane;
                    // DetailsOnVerticalFace then chooses add or delete from Action.
                    case nameof(cDeleteDetailsOnVerticalFace): GlobalTransaction.CommitOnlyTransaction(); result = DetailsOnVerticalFace(uiDoc); break;
                    case nameof(cFramingConfiguration): result = MultiHostMiscServices.OpenFramingConfigurationWindow(uiDoc.Document); break;
                    case nameof(cCreateAssembly): GlobalTransaction.CommitOnlyTransaction(); result = FrameAssemblyCreator.Create(UiApp).CreateAssembly(); break;
                    case nameof(cCutWithBeamEnds): result = new CutWithBeamEnds(uiDoc).CutBeamEnds(); break;
                    // The category comes from GLOBAL_STATE at run time, so it follows the tool's
                    // builtin category rather than a fixed one as in the cases for parts and
                    // structural framing.
                    case nameof(cFrameHostNumbering): result = SortMarkCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()); break;
                    // Parts are numbered through the same SortMarkCategory path with OST_Parts;
                    // cNumberFrameElements does so with OST_StructuralFraming.
                    case nameof(cPartNumbering): result = SortMarkCategory(BuiltInCategory.OST_Parts); break;
                    case nameof(cElementsBatchNumbering): result = ElementBatchNumberingConfig.ShowForFramingIntegration(UiApp); break;
                    case nameof(cSelectSameFramesInLevel): result = MultiHostSelectionService.SelectSameFramesByLevel(uiDoc); break;
                    case nameof(cSelectFrameHostsInLevel): result = MultiHostSelectionService.SelectFramedHostInFramesByLevel(uiDoc); break;
                    case nameof(cFrameWall):
                    // cFrameWall and cFrameWallEnds share this call with Frame only;
                    // cFrameWallProfile further down makes the same call.
                    case nameof(cFrameWallEnds): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Frame); break;
                    case nameof(Commands.Frame.cFrameAllLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerTypeUtils.GetAllLayersToFrame()); break;
                    // Every layer type from GetAllLayersToFrame except Frame: if it returned
                    // Frame, Nailer and Siding, the service would get Nailer and Siding.
                    case nameof(Commands.Frame.cFrameAllAditionalLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerTypeUtils.GetAllLayersToFrame().Where(x => x != FrameLayerType.Frame).ToArray()); break;
                    case nameof(cAddSecondaryFrame): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.SecondaryFrame); break;
                    case nameof(cFrameNailerLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Nailer); break;
                    // Two layer types in one call: Siding and VerticalSiding are framed together.
                    case nameof(cFrameSidingLayers): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Siding, FrameLayerType.VerticalSiding); break;
                    case nameof(Commands.IdenticalHosts.cFrameSimilarAllLayers): result = SimilarHostFramer.PromptToFrameIdentical(uiDoc, TransactionName, true); break;
                    case nameof(cUpdateFrame): result = new MultiHostFrameUpdater(uiDoc).UpdateFrame(); break;
                    // cCopyAndAddToFrame and cAddCopiedElementToFrame both go through
                    // CopyToFrameService; the latter passes true to AddCopiedElement.
                    case nameof(cCopyAndAddToFrame): result = CopyToFrameService.CopyAndAddToFrame(uiDoc); break;
                    case nameof(cAddCopiedElementToFrame): result = CopyToFrameService.AddCopiedElement(uiDoc, true); break;
                    // Top and bottom plate splits, their deletion and nogging splits all go
                    // through TopBottomPlateSplitManager.
                    case nameof(cSplitTopBottomPlate): result = TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(uiDoc); break;
                    case nameof(cDeleteTopBottomPlateSplits): result = TopBottomPlateSplitManager.PromptToDeleteSplits(uiDoc); break;
                    case nameof(Commands.Assembly.cOpenSheet): result = OpenAssemblySheetView.PromptToOpenAssemblySheetView(uiDoc, true); break;
                    // Disposed is read when this case runs; ShowMenu calls the factory, and so
                    // makes a new view model, only when that value is true.
                    case nameof(cEditElements): result = ShowMenu(EditElementsViewModel.Disposed, () => new EditElementsViewModel()); break;
                    case nameof(cShowAlignElementsFloatingMenu): result = ShowMenu(AlignElementsViewModel.Disposed, () => new AlignElementsViewModel()); break;
                    case nameof(cShowSplitElementsFloatingMenu): result = ShowMenu(SplitElementsViewModel.Disposed, () => new SplitElementsViewModel()); break;
                    case nameof(cShowBraceElementsFloatingMenu): result = ShowMenu(AddModifyBracingViewModel.Disposed, () => new AddModifyBracingViewModel()); break;
                    case nameof(cShowDetailsFloatingMenu): result = ShowMenu(AddModifyDetailsViewModel.Disposed, () => new AddModifyDetailsViewModel()); break;
                    case nameof(cLoadFamiliesAndSchedules): result = LoadFamiliesAndSchedules(); break;
                    case nameof(cOpenLibrary): result = OpenLibrary(); break;
                    // The two part configuration windows differ by view model:
                    // SheathingConfigurationVM here, PartConfigurationVM for non-sheathing parts.
                    case nameof(cSheathingConfigurationForm): result = SheathingConfigurationVM.ShowPartConfigurationWindow(UiApp); break;
                    case nameof(cNonSheathingPartConfigurationForm): result = PartConfigurationVM.ShowPartConfigurationWindow(UiApp); break;
                    case nameof(cCreateDetailViews): result = CreateDetailViews(uiDoc); break;
                    case nameof(cPurgeFreeDetailViews):
                        // Any value the purge returns is not checked, so this case always reports
                        // Succeeded and keeps the group.
                        new DetailViewMakeshiftAssemblyPurger(uiDoc.Document).PurgeViewsWithNoHost(DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(uiDoc.Document), true);
                        result = Result.Succeeded;
                        break;
                    case nameof(cAutoAddBracesBetweenTwo): result = new BracingBetweenTwoCreator(uiDoc).PromptToCreateBracingBetweenTwo(); break;
                    case nameof(cAddExternalFreeFrameElement): result = new AddFreeExternalFrameElementService(uiDoc).PromtToAddExternalFreeFrameElement(); break;
                    case nameof(cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional): result = new AddFreeExternalFrameElementService(uiDoc).PromtToRemoveExternalFreeFrameElement(); break;
                    case nameof(cChangeToDefaultWallFraming): result = new GarveDex.Revit.FramingExtensions4D.Classes.DefaultFrameSettignsApplyer(uiDoc).ChangeWallFramingToDefault(); break;
                    case nameof(cChageAdditionalElements):
                        // The three captions are localized here and handed to the service under
                        // the caption names it takes.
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
                    case nameof(cShowSelectElementsFloatingMenu): result = ShowMenu(SelectElementsViewModel.Disposed, () => new SelectElementsViewModel()); break;
                    // These six selection labels are string literals, not nameof, so renaming a
                    // command class does not update them.
                    case "cSelectElementsInFrame": result = MultiHostSelectionService.SelectElementInFrame(uiDoc); break;
                    case "cSelectSameElementTypeElementInFrame": result = MultiHostSelectionService.SelectSameElementTypeElementInFrame(uiDoc); break;
                    case "cSelectElementsInAllFrames": result = MultiHostSelectionService.SelectElementsInAllFrames(uiDoc); break;
                    case "cSelectElementsInFramesByLevel": result = MultiHostSelectionService.SelectElementsInFramesByLevel(uiDoc); break;
                    case "cSelectAll": result = MultiHostSelectionService.SelectAllElementsInFrame(uiDoc); break;
                    case "cSelectAllElementsInAllFrames": result = MultiHostSelectionService.SelectAllElementsInAllFrames(uiDoc); break;
                    case nameof(cShowMirrorGroupMenu): result = ShowMenu(MirrorGroupViewModel.Disposed, () => new MirrorGroupViewModel()); break;
                    // The bool from the paths dialog becomes Succeeded or Cancelled; Cancelled
                    // rolls the group back.
                    case nameof(cConfigurePaths): result = ConfigurePathsController.Create().PromptToSetActiveLocation() ? Result.Succeeded : Result.Cancelled; break;
                    case nameof(Commands.TemplateProject.cRevitTemplateFilePathConfiguration): result = ConfigureRevitTemplateFilesConfig.PromptToSetTemplateFile() ? Result.Succeeded : Result.Cancelled; break;
                    case nameof(Commands.TemplateProject.cTransferProjectStandarts): result = ProjectStandardsTransfer.Transfer(UiApp); break;
                    // Commits the action's transaction before OpenDimensioningPlane starts, as the
                    // other early commits in this switch do.
                    case nameof(cOpenDimensioningPlane): GlobalTransaction.CommitOnlyTransaction(); result = new OpenDimensioningPlane().Start(UiApp); break;
                    // The smart tags panel is passed as a callback rather than started here.
                    case nameof(cWorkshopDrawingConfig): result = MultiHostMiscServices.ShowWorkshopDrawingConfig(uiDoc.Document, TransactionName, () => new ShowSmartTagsPanel().Start(UiApp)); break;
                    case nameof(Commands.Assembly.cNumberFrameElements): result = SortMarkCategory(BuiltInCategory.OST_StructuralFraming); break;
                    // The cut and uncut cases pass TransactionName on to MultiHostCutBeamsService;
                    // CutBeams's bool is false for plain cuts and true for cuts with a void.
                    case nameof(cCutBeams): result = MultiHostCutBeamsService.CutBeams(uiDoc, TransactionName, false); break;
                    case nameof(cCutBeamsWithVoid): result = MultiHostCutBeamsService.CutBeams(uiDoc, TransactionName, true); break;
                    case nameof(cCutBeamEnds): result = MultiHostCutBeamsService.CutBeamEnds(uiDoc, TransactionName); break;
                    case nameof(cUnCutBeams): result = MultiHostCutBeamsService.UncutBeams(uiDoc, TransactionName); break;
                    case nameof(cUnCutBeamEnds): result = MultiHostCutBeamsService.UncutBeamEnds(uiDoc, TransactionName); break;
                    case nameof(cInverseCuts): result = MultiHostCutBeamsService.InverseCuts(uiDoc, TransactionName); break;
                    case nameof(cTrimToFace): result = TrimExtendService.PromptToTrimToFace(uiDoc, TransactionName); break;
                    case nameof(cTrimmExtendElement): result = TrimExtendService.PromptToTrimExtendElement(uiDoc, TransactionName); break;
                    case nameof(cPromtToSplitStud): result = StudSplitManager.PromptToSplitStud(uiDoc); break;
                    case nameof(cPromptToDeleteStudSplit): result = StudSplitManager.PromptToDeleteStudSplits(uiDoc); break;
                    case nameof(cSplitNogging): result = TopBottomPlateSplitManager.PromptToSplitNogging(uiDoc); break;
                    // AutoSplit's second argument is false in the three plain cases and true in
                    // the three cAutoSplitAllFrames cases; the third argument picks plates,
                    // noggings or studs.
                    case nameof(cAutoSplitTopBottomPlates): result = FrameAutoSplitter.AutoSplit(uiDoc, false, FrameAutoSplitter.SplitPlates); break;
                    case nameof(cAutoSplitAllFramesTopBottomPlates): result = FrameAutoSplitter.AutoSplit(uiDoc, true, FrameAutoSplitter.SplitPlates); break;
                    case nameof(cAutoSplitNoggings): result = FrameAutoSplitter.AutoSplit(uiDoc, false, FrameAutoSplitter.SplitNoggings); break;
                    case nameof(cAutoSplitAllFramesNoggings): result = FrameAutoSplitter.AutoSplit(uiDoc, true, FrameAutoSplitter.SplitNoggings); break;
                    case nameof(cAutoSplitStud): result = FrameAutoSplitter.AutoSplit(uiDoc, false, FrameAutoSplitter.SplitStuds); break;
                    case nameof(cAutoSplitAllFramesStuds): result = FrameAutoSplitter.AutoSplit(uiDoc, true, FrameAutoSplitter.SplitStuds); break;
                    // The bool is true for the exterior and interior cases and false only for the
                    // centred non-continuous one.
                    case nameof(cAddBracingBetweenStuds): result = new FrameBracingService(uiDoc).PromptToAddBracingBetweenStuds(BraceAddPossiton.ToExterior, true); break;
                    case nameof(cAddBracingBetweenStudsInternal): result = new FrameBracingService(uiDoc).PromptToAddBracingBetweenStuds(BraceAddPossiton.ToInterior, true); break;
                    case nameof(cAddBracingBetweenStudsCenterNonContinious): result = new FrameBracingService(uiDoc).PromptToAddBracingBetweenStuds(BraceAddPossiton.ToCenter, false); break;
                    case nameof(cAddCornerBrace): result = new FrameBracingService(uiDoc).PromptToAddCornerBrace(BraceAddPossiton.ToCenter); break;
                    case nameof(cAddCornerBraceExternalSide): result = new FrameBracingService(uiDoc).PromptToAddCornerBrace(BraceAddPossiton.ToExterior); break;
                    case nameof(cAddCornerBraceInternalSide): result = new FrameBracingService(uiDoc).PromptToAddCornerBrace(BraceAddPossiton.ToInterior); break;
                    case nameof(cModifyBrace): result = new FrameBracingService(uiDoc).PromptToModifyBrace(); break;
                    case nameof(cDeleteBrace): result = new FrameBracingService(uiDoc).PromptToDeleteBrace(); break;
                    case nameof(cModifyBraceGroup): result = new BraceGroupModifier(uiDoc).PromptToModify(); break;
                    case nameof(cDeleteBraceGroup): result = new BraceGroupModifier(uiDoc).PromptToDelete(); break;
                    case nameof(cAddAditionalElement): result = new AdditionalElementsService(uiDoc, TransactionName).PromptToAddHorizontalElement(); break;
                    case nameof(cAddAditionalSupportStud): result = new AdditionalElementsService(uiDoc, TransactionName).PromptToAddVerticalElement(AdditionalElementType.SupportStudVertical); break;
                    case nameof(cAddVerAditionalElement): result = new AdditionalElementsService(uiDoc, TransactionName).PromptToAddVerticalElement(AdditionalElementType.Vertical); break;
                    case nameof(cAddExternalElementsAssHorAdditional): result = new AdditionalElementsService(uiDoc).PromptToAddExternalElementsAsHorizontalAdditional(); break;
                    case nameof(cRemoveExternalElementsAssHorAdditional): result = new AdditionalElementsService(uiDoc).PromptToRemoveExternalElementsAsHorizontalAdditional(false); break;
                    case nameof(cDeleteExternalElementsAssHorAdditional): result = new AdditionalElementsService(uiDoc).PromptToRemoveExternalElementsAsHorizontalAdditional(true); break;
                    case nameof(cDeleteAdditionalElementsOrBraceOrCopiedElements): result = new AdditionalElementsService(uiDoc).PromptToDeleteAdditionalElementOrBraceOrCopiedElement(); break;
                    case nameof(Commands.AddAdditional.cFrameByLines): result = new AdditionalElementsService(uiDoc, TransactionName).PromptToFrameByLines(); break;
                    case nameof(Commands.AddAdditional.cAddVerticalBlock): result = new AdditionalElementsService(uiDoc, TransactionName).PromptToAddVerticalBlock(); break;
                    case nameof(cInsertRidgeStud): result = new AdditionalElementsService(uiDoc).PromptToInsertRidgeStud(); break;
                    // Each assembly creator case commits the action's transaction first, like
                    // cCreateAssembly above.
                    case nameof(cCreateMultiHostAssembly): GlobalTransaction.CommitOnlyTransaction(); result = FrameAssemblyCreator.Create(UiApp).CreateMultiHostAssembly(); break;
                    // UpdateAssemblies takes null settings and false here, settings renewing only
                    // Dimensions and Tags for the partial update, null and true for part
                    // assemblies, and its default arguments for cUpdatePartOrFrameAssemblies.
                    case nameof(cUpdateAssemblies): result = FramingAssemblyTools.UpdateAssemblies(UiApp, null, false); break;
                    case nameof(cUpdateAssembliesPartially):
                        result = FramingAssemblyTools.UpdateAssemblies(UiApp, new AssemblyPartialUpdateSettings { Renewed = { DisplayNameKey.Dimensions, DisplayNameKey.Tags } }, false);
                        break;
                    case "cUpdatePartOrFrameAssemblies": result = FramingAssemblyTools.UpdateAssemblies(UiApp); break;
                    case nameof(Commands.Assembly.cUpdatePartAssembly): result = FramingAssemblyTools.UpdateAssemblies(UiApp, null, true); break;
                    case nameof(cDisassembleAssembly): result = FramingAssemblyTools.DisassembleAssemblies(uiDoc); break;
                    case nameof(cCalculateAssemblyDimensions): result = FramingAssemblyTools.CalculateAssemblyDimensions(uiDoc); break;
                    case nameof(cCalculateFrameElementsMass): result = FramingAssemblyTools.CalculateFrameElementsMass(UiApp); break;
                    case nameof(Commands.Assembly.cCreatePartAssembly): GlobalTransaction.CommitOnlyTransaction(); result = new PartAssemblyCreator(UiApp).CreatePartAssembly(); break;
                    case nameof(Commands.Assembly.cSelectAssembliesByLayer): result = FramingAssemblyTools.SelectAssembliesByLayer(uiDoc); break;
                    // The four sort commands differ only in the SortAndNumberingType passed.
                    case nameof(cSortAssemblyElements): result = FramingAssemblyTools.SortAssemblyElements(uiDoc, SortAndNumberingType.SortStructuralFramingFromStartToEnd); break;
                    case nameof(cSortAssemblyElementsById): result = FramingAssemblyTools.SortAssemblyElements(uiDoc, SortAndNumberingType.SortStrFramingById); break;
                    case nameof(cSortAssemblyElementsByMark): result = FramingAssemblyTools.SortAssemblyElements(uiDoc, SortAndNumberingType.SortStrFramingByWallMark); break;
                    case nameof(cSortStructuralFramingByAssemblyName): result = FramingAssemblyTools.SortAssemblyElements(uiDoc, SortAndNumberingType.SortStrFramingByAssemblyName); break;
                    case nameof(Commands.Assembly.cShowPartAssemblyFloatingMenu): result = ShowMenu(PartAssemblyViewModel.Disposed, () => new PartAssemblyViewModel()); break;
                    case nameof(cCreateAssemblyFromSimilarHosts): GlobalTransaction.CommitOnlyTransaction(); result = FrameAssemblyCreator.Create(UiApp).CreateAssemblyFromSimilarHosts(); break;
                    case nameof(cShowAssemblies): result = FramingAssemblyTools.ShowAssemblies(uiDoc); break;
                    case nameof(Commands.Modify.cModifyMultipleFrames): result = MultiHostMiscServices.ModifyMultipleFrames(uiDoc); break;
                    case nameof(Commands.Modify.cModifyStructuralConnections): result = MultiHostMiscServices.ModifyMultipleConnections(uiDoc); break;
                    // Opening defaults and wall framing defaults are applied by
                    // DefaultFrameSettignsApplyer, built on the UI document each time.
                    case nameof(cChangeToDefaultOpening): result = new GarveDex.Revit.FramingExtensions4D.Classes.DefaultFrameSettignsApplyer(uiDoc).ChangeOpeningToDefault(); break;
                    case nameof(cDeleteFrame): result = new MultiHostFramingService(uiDoc).PromptToDeleteFrames(); break;
                    case nameof(cCopyFrame): result = SimilarHostUpdater.PromptToCopyToPickedHosts(uiDoc, TransactionName); break;
                    case nameof(cFrameWallProfile): result = new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Frame); break;
                    case nameof(cCopyFrameFromGroupToGroups): result = GroupFramesService.PromptToCopyToOtherInstances(uiDoc, TransactionName); break;
                    case nameof(cDeleteFramesInGroups): result = GroupFramesService.PromptToDeleteInAllInstances(uiDoc); break;
                    // cModifyStructuralFramings and cModifyMultipleFrames make the same call.
                    case nameof(Commands.Modify.cModifyStructuralFramings): result = MultiHostMiscServices.ModifyMultipleFrames(uiDoc); break;
                    case nameof(cModifyMultiOpening): result = new GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModifyer(uiDoc).PromptToChangeOpeningsParameters(); break;
                    case nameof(cModifyCeilings): result = MultiHostMiscServices.ModifyCeilings(uiDoc); break;
                    // The check form's outcome is not read, so this case always reports Succeeded.
                    case nameof(cCheckWallFramings): GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View.CheckWallFramingsForm.ShowCheck(uiDoc.Document); result = Result.Succeeded; break;
                    case nameof(cWPFDefaultOptions): result = GarveDex.Revit.FramingExtensions4D.Forms.DefaultOptionsForm.ShowDefaultOptions(uiDoc.Document); break;
                    case nameof(cWallLink): result = GarveDex.Revit.FramingExtensions4D.Forms.HostLink.HostLinkSettingsShower.Show(uiDoc.Document, TransactionName); break;
                    case nameof(cCheckCustomConnections): result = GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers.CustomConnectionsChecker.ShowCheck(uiDoc.Document, TransactionName); break;
                    case nameof(cDetailConfiguration): result = FrameDetailsConfigurationShower.Show(uiDoc.Document, TransactionName); break;
                    case nameof(cAddDetailsWithConfiguration): result = new FrameDetailsService(uiDoc).PromptToAddDetails(TransactionName, false); break;
                    case nameof(cModifyDetails): result = new FrameDetailsService(uiDoc).PromptToAddDetails(TransactionName, true); break;
                    case nameof(cUpdateDetails): result = new FrameDetailsService(uiDoc).PromptToUpdateDetails(TransactionName); break;
                    case nameof(cDeleteDetails): result = new FrameDetailsService(uiDoc).PromptToDeleteDetails(TransactionName); break;
                    case nameof(cDeleteFrameDetails): result = new FrameDetailsService(uiDoc).PromptToDeleteFrameDetails(TransactionName); break;
                    case nameof(Commands.Details.cAddExternalDetails): result = new FrameDetailsService(uiDoc).PromptToAddExternalDetails(TransactionName); break;
                    // The numbering setup is loaded from its repository afresh on each run.
                    case nameof(cMarkAllFramesByNumberingSetup): result = NumberingSetupMarker.MarkAllFrames(UiApp, NumberingSetupRepository.Load()); break;
                    case nameof(cElementNumberingSetup): result = ShowNumberingSetup(); break;
                    case nameof(cWritePositionsForCNCMarking): result = CncMarkingPositionsWriter.WritePositions(uiDoc); break;
                    case nameof(Commands.Studs.cMoveStuds): result = MoveStudService.PromptToMoveStuds(uiDoc); break;
                    case nameof(Commands.Studs.cRestoreMovedStuds): result = MoveStudService.PromptToRestoreMovedStuds(uiDoc); break;
                    // cDeleteElements and cRestoreDeletedElements act on studs through
                    // DeleteStudService.
                    case nameof(cDeleteElements): result = DeleteStudService.PromptToDeleteStuds(uiDoc); break;
                    case nameof(cRestoreDeletedElements): result = DeleteStudService.PromptToRestoreDeletedStuds(uiDoc); break;
                    case nameof(cAllignStudsBySelectedStud): result = new StudsAligner(uiDoc).AlignBySelectedStud(); break;
                    case nameof(cAllignStudsByExternalStud): result = new StudsAligner(uiDoc).AlignByExternalStud(); break;
                    case nameof(cAllignStudsByTwoExternal): result = new StudsAligner(uiDoc).AlignByTwoExternal(); break;
                    case nameof(cAllignStudsByExternalFaceAndStudFace): result = new StudsAligner(uiDoc).AlignByExternalFaceAndStudFace(); break;
                    case nameof(cAllignStudsByTwoFaces): result = new StudsAligner(uiDoc).AlignByTwoFaces(); break;
                    case nameof(cAllignNogging): result = VerticalSidingAllignerBetweenTwoFrames.PromptToAllign(uiDoc); break;
                    case nameof(cUpdateFrameByMaxSpacing): result = new MultiHostFrameUpdater(uiDoc).UpdateFrameByMaxSpacing(); break;
                    case nameof(cAllignCripplesWithStuds): result = CrippleStudsAligner.PromptToAllignCripples(uiDoc, true); break;
                    case nameof(cDisAllignCripplesWithStuds): result = CrippleStudsAligner.PromptToAllignCripples(uiDoc, false); break;
                    case nameof(cUpdatePartsParameters): result = PartGabaritSetter.PromptToSetDimensions(uiDoc); break;
                    // PromptToResetParts's bool is false for cResetParts and true for
                    // cResetPartsNotPredefinedToBeFramed; cResetAllParts takes the document, not
                    // the UI document.
                    case nameof(cResetParts): result = PartResetManager.PromptToResetParts(uiDoc, false); break;
                    case nameof(cResetPartsNotPredefinedToBeFramed): result = PartResetManager.PromptToResetParts(uiDoc, true); break;
                    case nameof(cResetAllParts): result = PartResetManager.ResetAllParts(uiDoc.Document); break;
                    // Sheathing and part splitting each build a manager on the document and pass
                    // the UI document to PromptToApply.
                    case nameof(cApplySheathing): result = new SheathingManager(uiDoc.Document).PromptToApply(uiDoc); break;
                    case nameof(cSplitParts): result = new PartManager(uiDoc.Document).PromptToApply(uiDoc); break;
                    case nameof(cSplitOnePartOnTheFly): result = SinglePartSplitter.PromptToSplit(uiDoc); break;
                    // The bool is false for part split edits and true for sheathing panel
                    // openings.
                    case nameof(Commands.Sheathing.cModifyPartSplit): result = SheathingPartManagerBase.PromptToModifyPartSplit(uiDoc, false); break;
                    case nameof(Commands.Sheathing.cModifySheathingPanelingOpenings): result = SheathingPartManagerBase.PromptToModifyPartSplit(uiDoc, true); break;
                    // Door and window configurations share ShowOpeningConfigurationRanges and
                    // differ only in WallOpeningType.
                    case nameof(cDefaultDoorConfig): result = ShowOpeningConfigurationRanges(uiDoc, GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Door); break;
                    case nameof(cDefaultWindowConfig): result = ShowOpeningConfigurationRanges(uiDoc, GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Window); break;
                    // This view model, unlike those of the other menus, takes UiApp in its
                    // constructor.
                    case "cShowAddModifyElementsFloatingMenu": result = ShowMenu(AddModifyElementsViewModel.Disposed, () => new AddModifyElementsViewModel(UiApp)); break;
                }
            }
            finally
            {
                // Commits whatever the transaction holds, even after a throw, so the transaction
                // is closed before StartProtected's finally assimilates or rolls back the group; a
                // rollback of the group still discards what was committed here.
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
            // An empty pick gives Cancelled before any configuration is read.
            var hosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);
            if (hosts.Count == 0)
                return Result.Cancelled;
            // The as cast turns a configuration of any other type, as well as null, into null,
            // which returns Cancelled.
            var configuration = new FrameAssemblyConfigurationSystem(UiApp).GetAssemblyConfigFramingTools(hosts) as DefaultWorkShopmanager;
            // The updater gets the shared GlobalTransaction.Transaction, so it works in the
            // action's transaction rather than its own, and gets null as its third argument.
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
            // Passes the shared transaction, so the loaded families and schedules are rolled back
            // with the group unless the service returns Succeeded.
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
            // Succeeded whatever the user does in the dialog, so the group is kept.
            return Result.Succeeded;
        }

        /// <summary>
        /// Shows the numbering setup window and saves the setup on OK; a method of its own, so that compiling RunAction
        /// loads no WPF type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result ShowNumberingSetup() => NumberingSetupView.ShowSetup(UiApp, TransactionName);

        /// <summary>
        /// Shows the floating menu of the view model, where no menu of its kind is open (its view model's Disposed
        /// stays false from its making until its menu closes).
        /// </summary>
        private Result ShowMenu(bool noneOpen, Func<IMovableMenuViewMainVM> createViewModel)
        {
            if (noneOpen)
            {
                // The view model is made only here, so a check that finds a menu open creates
                // nothing.
                new MovableMenuView(createViewModel(), UiApp).Show();
            }
            // Succeeded in both branches: asking again while a menu is open is not treated as an
            // error.
            return Result.Succeeded;
        }

        /// <summary>
        /// Numbers the elements of the category (the selected ones, where more than one is) by the sort and mark
        /// configuration of the user's folder that the sort and mark form chooses, in the action's transaction.
        /// </summary>
        private Result SortMarkCategory(BuiltInCategory bic)
        {
            // The user's sort mark path is read once and used for the configuration location and
            // both path arguments of SortNew.
            var path = SortMarkLink.GetUserSortMarkPath();
            // A static delegate in the sort mark code now returns this path; the lambda captures
            // the local, so it keeps returning this path after the method ends.
            QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = () => path;
            var doc = UiApp.ActiveUIDocument.Document;
            // The marking data is built for the category looked up in the active document.
            var data = MarkingController.Init(new DocumentContainer(UiApp, false, true))
                .SetAnalysisCategory(Category.GetCategory(doc, bic))
                .InitializeDataForMarking(true);
            // A null result shows a message naming the category and returns Cancelled, which rolls
            // back the group.
            if (data == null)
            {
                MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageNoElementsOfCategory", ""), LabelUtils.GetLabelFor(bic)));
                return Result.Cancelled;
            }
            var parameterName = string.Empty;
            // SortNew takes the parameter name by ref, so it starts empty, and its out value is
            // discarded; only FormExitCodes.Sorted counts as success, and any other exit of the
            // form returns Cancelled.
            return MarkingController.SortNew(UiApp, data, ref parameterName, out _, path, path) == FormExitCodes.Sorted
                ? Result.Succeeded
                : Result.Cancelled;
        }

        /// <summary>
        /// Shows the door or window configurations by size range and saves them on Save; a method of its own, so that
        /// compiling RunAction loads no WPF type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result ShowOpeningConfigurationRanges(UIDocument uiDoc, GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType openingType)
            => GarveDex.Revit.FramingExtensions4D.Forms.OpeningConfigurationRangesShower.Show(uiDoc.Document, openingType, TransactionName);
    }
}
