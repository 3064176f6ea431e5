/*
 * Builds Revit assembly instances from the framing members of selected framed hosts. Each assembly
 * then gets parts, views, hidden elements, mark parameters, mass and gravity point, dimensions,
 * tags, detail views and a sheet template. The parameterless CreateAssembly asks the user to pick
 * hosts and sorts them by level and id. It passes them to the list overload, which validates each
 * host's mark, chooses a configuration, calls CreateFrameAssembly inside transaction groups, and
 * then runs the later steps in one reused Transaction. Progress and AssemblyErrorLoger are static
 * state shared across these calls: the progress window is hidden and re-shown around dialogs, and
 * the error report is shown when the outer call ends. Protected virtual members let subclasses
 * change the members, parts, extra elements and mass steps, while CreateMultiHostAssembly and
 * CreateAssemblyFromSimilarHosts reuse CreateFrameAssembly with a chosen name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.Extentions;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.CommonControls.UI.MessageBoxEx;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Diagnostics;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.Extentions.GravityPoint;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.ElementExtentions;
using GarveDex.WorkshopDrawings.Assembly.Log;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Services;
using GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using GarveDex.WorkshopDrawings.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Validation;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Sort;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Brite.Controls;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Per-instance state is the document, UI application, parameter provider and optional tagging
    /// manager, plus the configuration system set during each CreateAssembly(list) run with hosts.
    /// </summary>
    public class FrameAssemblyCreator
    {
        /// <summary>
        /// Read from the active UI document at construction; CreateFrameAssembly and the multi-host
        /// methods work against it, while CreateAssembly(list) opens its post-creation transaction
        /// on the host's own Document.
        /// </summary>
        private readonly Document _doc;
        /// <summary>
        /// Replaced at the start of every CreateAssembly(list) call that has hosts; supplies both
        /// the selection-wide rule set and the per-host predefined configuration.
        /// </summary>
        private FrameAssemblyConfigurationSystem _assemblyConfigurationSystem;
        /// <summary>
        /// Public format string that is filled with the host mark to build the progress title for
        /// each host.
        /// </summary>
        public string messageWallMark = FramingLocalizationUtils.GetString("globalMessageWallMark");
        private readonly UIApplication _uiApp;
        /// <summary>
        /// May be null when no tagging manager was given; it is passed on unchanged to dimensioning
        /// and detail view creation.
        /// </summary>
        private readonly ISmartTags _taggingManager;
        private readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        /// <summary>
        /// Static, so the value is shared by every instance. When true, parts are gathered by
        /// CreateAddParts before the assembly is made. When false,
        /// PostAssemblyCreationCreateAddParts adds them to the finished assembly.
        /// </summary>
        public static bool CreatePartsOptimization;
        /// <summary>
        /// Requires an application with an active UI document, because the Document is read from it
        /// right away.
        /// </summary>
        public FrameAssemblyCreator(UIApplication uiApp, ISmartDimensionsAvailableParameterFilters documentParametersProvider, ISmartTags staggingManager = null)
        {
            _taggingManager = staggingManager;
            _uiApp = uiApp;
            _doc = uiApp.ActiveUIDocument.Document;
            _documentParameterProvider = documentParametersProvider;
        }

        /// <summary>
        /// Builds the parameter provider from the active document, so callers need not create one.
        /// </summary>
        public static FrameAssemblyCreator Create(UIApplication uiApp, ISmartTags staggingManager = null)
        {
            var docParamsProvider = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);
            return new FrameAssemblyCreator(uiApp, docParamsProvider, staggingManager);
        }

        /// <summary>
        /// Interactive entry point: pick, sort, clear selection, then delegate to the list overload
        /// on a fresh creator.
        /// </summary>
        public Result CreateAssembly()
        {
            var result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {

                // The boolean flags are passed through as they stand; the prompt text asks for
                // walls or frames to assemble.
                List<WallAndFrames> frameHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiApp.ActiveUIDocument, FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly"), true, false, false, false, false, true);


                // Sorting fixes the processing order, and with it the order of the progress counts
                // and of the created assemblies.
                frameHosts = SortUtilities.SortByLevelAndId(frameHosts);

                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                // A new creator gets the same provider and tagging manager; its own configuration
                // system is set inside the list overload.
                var manager = new FrameAssemblyCreator(_uiApp, _documentParameterProvider, _taggingManager);
                return manager.CreateAssembly(frameHosts);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A Revit OperationCanceledException, whether from the pick or from later work,
                // ends as Cancelled; every other exception becomes Failed and no message is shown.
                return Result.Cancelled;
            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Runs on every exit, including the early returns of the list overload. It hides
                // any progress window still showing and reports whatever AssemblyErrorLoger
                // collected during the run.
                if (Progress.IsShown) Progress.Hide();
                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }
        }

        /// <summary>
        /// Processes the hosts in the given order. Returns Cancelled on a user cancel or when
        /// CreateFrameAssembly reports one, and returns the numbering result when marks must be
        /// assigned first. Otherwise it returns Succeeded, even when hosts were skipped or none
        /// produced an assembly, and an empty list returns Succeeded at once.
        /// </summary>
        public Result CreateAssembly(List<WallAndFrames> frameHosts)
        {
            // Filled by CalculateAssemblyMass through ref. It is declared outside the loop, so it
            // starts each host with whatever the previous call left in it.
            Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> gravityPointMissingComponents=null;
            
            if (frameHosts.Count > 0)
            {
                // The cancel button feeds WasTerminatedByUser, which is checked once after each
                // host has been handled.
                Progress.Show(FramingLocalizationUtils.GetString("messageCreatingAssembly"), true, false);
                Progress.ShowCancelButton();

                // The rule set is chosen once for the whole selection. If the lookup gives null or
                // a type other than DefaultWorkShopmanager, nothing is created and Succeeded is
                // returned.
                _assemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(_uiApp);
                var rulesetConfig = _assemblyConfigurationSystem.GetAssemblyConfigFramingTools(frameHosts) as DefaultWorkShopmanager;

                if (rulesetConfig != null)
                {
                    // Resetting the log here makes the report shown by CreateAssembly() cover only
                    // this run.
                    AssemblyErrorLoger.Init();
                    // The pre-increment makes the counter 1-based. For example, the third of five
                    // hosts shows 3 and 5 in the status, and the same 3 goes to Validate to decide
                    // whether a skip option is offered.
                    int fi = 0;
                    foreach (var frameHost in frameHosts)
                    {
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleAssembly"), ++fi, frameHosts.Count));
                        // Hosts with no frames are passed over without any message.
                        if (IsValidForAssemblyCreation(frameHost))
                        {
                            var hostMark = frameHost.FrameHost.DirectFrameHost.GetMark();

                            // Invalid and skip results move on to the next host. The numbering
                            // result runs FrameHostSorter and ends the whole run with its result,
                            // so later hosts are not processed in this call. A cancel returns
                            // Cancelled, and any other result falls through to creation.
                            var validation = Validate(frameHost.FrameHost, fi, frameHosts.Count);
                            switch(validation)
                            {
                                case ValidationResult.Invalid:
                                    continue;
                                case ValidationResult.InvalidSkipAndContinueOperation:
                                    continue;
                                case ValidationResult.InvalidHostNumberingNeeded:
                                    // Numbering runs in the global transaction and is committed
                                    // before the method returns.
                                    GlobalTransaction.StartTransaction();
                                    var sorter = new FrameHostSorter(_uiApp.ActiveUIDocument.Document);
                                    var markingResult = sorter.Process();
                                    GlobalTransaction.CommitOnlyTransaction();
                                    return markingResult;
                                case ValidationResult.InvalidAndCancelOperation:
                                    return Result.Cancelled;
                            }


                            // A configuration taken from the host's type parameter replaces
                            // rulesetConfig. The new value also stays in use for later hosts that
                            // have none of their own.
                            var assemblyConfig = _assemblyConfigurationSystem.GetPredefinedAssemblyConfigurationFromTypeParameter(frameHost.FrameHost.DirectFrameHost);
                            if (assemblyConfig != null)
                                rulesetConfig = assemblyConfig;

                            // Read after the override so the view settings match the configuration
                            // actually in use.
                            var assemblyViewsConfig = rulesetConfig.AssemblyViewsConfig;

                            // Goes through the virtual hook; the base version uses every frame
                            // beam of the host.
                            var members = GetMembersForCreateAssembly(frameHost);

                            Progress.SetTitle(FramingLocalizationUtils.GetString("messageCreatingAssembly") + ". " + string.Format(messageWallMark, hostMark));
                            
                            // CreateFrameAssembly fills this list through ref. Grids, alignment,
                            // gravity point visibility, dimensions and the sheet template all use
                            // it afterwards.
                            var allViews = new List<View>();
                            AssemblyInstance assemblyInstanceFinal;
                            // True means the user chose Cancel at the name-exists prompt;
                            // CreateFrameAssembly has already rolled back its group, and the whole
                            // run stops.
                            if (CreateFrameAssembly(members, hostMark, frameHost, assemblyViewsConfig, out assemblyInstanceFinal, ref allViews, rulesetConfig))
                                return Result.Cancelled;

                            // Null when no assembly was made: no super components, no valid naming
                            // category, a failure, or a skipped name conflict. In that case the
                            // host gets none of the later steps.
                            if (assemblyInstanceFinal != null)
                            {
                                Progress.SetComment("");

                                // With the optimization off, parts are created here on the
                                // finished assembly; with it on, CreateAddParts already put them
                                // among the members before creation.
                                if (!CreatePartsOptimization)
                                {
                                    PostAssemblyCreationCreateAddParts(frameHost, assemblyInstanceFinal, assemblyViewsConfig);
                                }


                                // One Transaction object is reused. It is started here and
                                // committed after the mass step, then started and committed again
                                // around dimensions, detail views and the sheet template.
                                // GlobalTransaction also exposes it to called code.
                                var t = new Transaction(frameHost.FrameHost.Document, "CreateParts");
                                t.Start();
                                GlobalTransaction.Transaction = t;
                                // The failure options are kept in GlobalTransaction.FailOpt as
                                // well, and CreateAssemblyMock applies them again later.
                                GlobalTransaction.FailOpt = FramingStartupUtils.GetFailureHandlingOptions(t);
                                FramingStartupUtils.SetFailureHandlingOptions(t, GlobalTransaction.FailOpt);


                                // Stores the name of the configuration in use on the assembly's
                                // SDC parameter.
                                assemblyInstanceFinal.SetParameterValue(GLOBAL_SETTINGS.SDC, rulesetConfig.ConfigurationName);


                                // Pairs the assembly with the host's frames; the pair drives
                                // element visibility in the views and, through FrameHostAndFrames,
                                // the dimensioning.
                                var layer = new AssemblyAndFramesInAssembly(assemblyInstanceFinal, frameHost);

                                // Each step has its own empty catch, so a failure in one does not
                                // stop the rest; any changes made before the exception stay in t.
                                try
                                {
                                    Progress.SetComment(Localization.GetString("messageHidingElementsInAssemblyViews"));
                                    ViewSectionHidingUtils.HideViewsInAllAssemblyViews(_doc, new List<ElementId> { assemblyInstanceFinal.Id }, assemblyViewsConfig, AssemblyViewLayerElementVisibilityFactory.Create(layer));

                                }
                                catch
                                {
                                }

                                try
                                {
                                    Progress.SetComment(FramingLocalizationUtils.GetString("messageSettingAssemblyParameters"));
                                    UpdateAssembly.SetAssemblyMarkParameters(assemblyInstanceFinal, frameHost.FrameHost);
                                }
                                catch
                                {
                                }


                                // Grid annotations and view alignment have no catch of their own,
                                // so an exception from either leaves this method.
                                new GridAnnotationPlacer().PlaceGridAnnotations(frameHost.FrameHost, allViews, assemblyViewsConfig);


                                new AlignViewsByTemplateAssembly().Align(allViews, rulesetConfig,assemblyInstanceFinal);

                                // Makes this assembly the current one in the error log before the
                                // mass step, which may log missing components against it.
                                AssemblyErrorLoger.InitCurrent(assemblyInstanceFinal);
                                #region CalculateAssemblyMass
                                try
                                {
                                    // Runs when identical assemblies must be kept apart by a
                                    // gravity point, or when mass calculation is turned on
                                    // globally.
                                    if (IsCalculateAssemblyMassAndGravityPointRequired())
                                    {
                                        Progress.SetComment(Localization.GetString("messageCalculatingMass"));
                                        // The gravity point starts as null, and the related
                                        // elements and view list are fresh for each host. Whether
                                        // a gravity point family is inserted comes from
                                        // IsInsertGravityPointRequired, and its library location
                                        // from the startup settings.
                                        Element gravityPoint=null;
                                        var gravityPointRelatedAssemblyElements=new List<Element>();
                                        var allAssemblyViews=new List<View>();
                                        GravityPointManager.CalculateAssemblyMass(assemblyInstanceFinal,
                                            gravityPoint,
                                            ref gravityPointRelatedAssemblyElements,
                                            _uiApp,
                                            ref gravityPointMissingComponents,allAssemblyViews,
                                            IsInsertGravityPointRequired(rulesetConfig),FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(),
                                            "Framing Member Mass", "Framing Member Mass", true, true, false, null,
                                            FrameAssemblyUtilities.IsElementMassCalculationAllowed);

                                        #region AssemblyErrorReport
                                        
                                        // Logs an error only when at least one missing component
                                        // was reported.
                                        if (gravityPointMissingComponents != null)
                                        {
                                            if (gravityPointMissingComponents.Item2.Count > 0)
                                            {
                                                AssemblyErrorLoger.Log(ReportItemType.Error, gravityPointMissingComponents);
                                            }
                                        }

                                        #endregion
                                        
                                        // Visibility is applied to the views from creation, not to
                                        // the allAssemblyViews list that was passed to the mass
                                        // call.
                                        assemblyInstanceFinal.SetGravityPointVisibility(rulesetConfig.AssemblyViewsConfig, allViews);

                                        // Gives the gravity point a new GUID sort mark; see
                                        // SetMarkParametersForGravityPoint.
                                        SetMarkParametersForGravityPoint(assemblyInstanceFinal);
                                    }


                                }
                                catch
                                {
                                }
                                finally
                                {
                                    // Committing in finally keeps the work done so far even when
                                    // the mass step threw; a failed commit is ignored.
                                    try
                                    {
                                        t.Commit();
                                    }
                                    catch
                                    {
                                    }

                                }


                                #endregion

                                try
                                {
                                    // The same Transaction object is started again and is also
                                    // passed to the dimensioning call.
                                    t.Start();
                                    var assemblyElements = assemblyInstanceFinal.GetAllAssemblyElements();
                                    ViewDimensionsUpdater.CreateViewDimensionsAndTagging(members, assemblyElements, assemblyInstanceFinal, rulesetConfig, _documentParameterProvider, allViews, frameHost.FrameHost.Document, layer.FrameHostAndFrames, _uiApp, _taggingManager, t);
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    // This commit sits outside any try, so an exception from it
                                    // leaves the method, unlike the commit after the mass step.
                                    t.Commit();
                                }


                                try
                                {
                                    // The detail view manager is given only this host.
                                    Progress.SetComment(Localization.GetString("messageCreatingAssemblyDetailViews"));
                                    t.Start();
                                    var manager = new MultiAssemblyPlusFreeDetailViewsManager(_uiApp, assemblyInstanceFinal, rulesetConfig, _documentParameterProvider, _taggingManager, t);
                                    manager.Create(new List<WallAndFrames> { frameHost });
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    t.Commit();
                                }
                                try
                                {
                                    t.Start();
                                    // Runs last, once every view for the assembly exists.
                                    UpdateAssembly.ApplySheetTemplate(assemblyInstanceFinal, allViews, rulesetConfig);

                                }
                                catch
                                {
                                }
                                finally
                                {
                                    t.Commit();
                                }
                            }

                            // The user's cancel takes effect only between hosts, after all steps
                            // for the current host are done.
                            if ((Progress.IsShown && Progress.WasTerminatedByUser))
                                return Result.Cancelled;
                        }
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Picks the first gravity point among the assembly's members and passes it a new GUID
        /// string, so every call supplies a different value. An assembly with no gravity point is
        /// left unchanged.
        /// </summary>
        protected virtual void SetMarkParametersForGravityPoint(AssemblyInstance assembly)
        {
            var gp = GarveDex.ElementUtils.AssemblyUtils.GetMembers(assembly).FindGravityPoints().FirstOrDefault();
            if (gp != null)
            {
                gp.SetFmHostSortMarkIfCreateSameAssemblies(Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// True when the view configuration asks for a gravity point, or when identical assemblies
        /// are not to be created.
        /// </summary>
        protected virtual bool IsInsertGravityPointRequired(DefaultWorkShopmanager conf)
        {
            return conf.AssemblyViewsConfig.InsertGravityPoint || IsGravityPointRequiredToSeparateEqualAssemblies();
        }

        /// <summary>
        /// Reads the global setting on every call, so a change is seen the next time a host is
        /// processed.
        /// </summary>
        public static bool IsGravityPointRequiredToSeparateEqualAssemblies()
        {
            return !GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES;
        }

        /// <summary>
        /// The gravity point need is checked first. For example, with CREATE_SAME_ASSEMBLIES false
        /// this returns true whatever CALCULATE_ASSEMBLY_MASS says.
        /// </summary>
        protected virtual bool IsCalculateAssemblyMassAndGravityPointRequired()
        {
            if (IsGravityPointRequiredToSeparateEqualAssemblies())
                return true;

            return GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS;
        }

        /// <summary>
        /// Subclasses can override this to assemble other elements; the result feeds both the
        /// assembly members and the volume sum.
        /// </summary>
        protected virtual List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            return frameHost.GetAllFrameBeams(_doc).Cast<Element>().ToList();
        }

        /// <summary>
        /// False for a null host, null Frames or an empty frame list; PickFrameHosts and the
        /// similar-host lookup also use it as a filter.
        /// </summary>
        protected virtual bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            return frameHost?.Frames != null && frameHost.Frames.Count > 0;
        }

        /// <summary>
        /// Returns true only when the user cancelled at the name-exists prompt; success, skip and
        /// failure all return false. instance stays null unless an assembly survives. An outer
        /// group spans everything and is rolled back on cancel and merged otherwise, while tGroup
        /// is started once for creation and again for the views.
        /// </summary>
        public bool CreateFrameAssembly<T>(List<T> elements, string assemblyName, WallAndFrames layerFrames, AssemblyViewConfig assemblyConfig, out AssemblyInstance instance, ref List<View> allViews, DefaultWorkShopmanager conf) where T : Element
        {
            instance = null;
            bool cancelled = false;

            if (_doc != null && elements != null)
            {
                // Wrap the virtual hook and the static prompt so the creation loop can call them.
                var get_additional_elements_routine = new Func<FramingHost, List<Element>>(GetAdditionalElementsForAssembly);

                var frameHost = layerFrames.FrameHost;

                var skip_this_host_and_continue = new Func<bool>(PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists);
                // The starting naming category; if it is not valid for these elements, the
                // category of the first element is tried instead.
                var defaultAssemblyElementsCategoryId = ElementIdWrapper.Create(-2001320L);

                var title = Localization.GetString("cCreateAssembly");
                var transGrp = new TransactionGroup(_doc, title);
                var tGroup = new TransactionGroup(_doc, title);
                var transaction = new Transaction(_doc, title);
                // The same preprocessor is attached again before each Start of the reused
                // transaction.
                IFailuresPreprocessor failuresHandler = new AssemblyFailuresPreprocessor();
                FailureHandlingUtilities.SetFailureHandling(ref transaction, failuresHandler);

                List<ElementId> assemblyInstancesIds = new List<ElementId>();
                List<AssemblyInstance> assemblyInstances = new List<AssemblyInstance>();

                transGrp.Start();

                try
                {
                    try
                    {
                        // With no super components nothing is created and instance stays null, but
                        // the finally block still runs the view phase.
                        List<Element> superComponents = SubComponentsUtils.GetSuperComponents(elements);

                        if (superComponents.Count > 0)
                        {
                            if (Progress.IsShown)
                            {
                                Progress.SetComment(Localization.GetString("messageCollectingAssemblyMembers"));
                            }

                            // Sub components are gathered from the members. Parts from
                            // CreateAddParts and extra elements whose ids are not already listed
                            // are then appended.
                            var subComponents = FrameAssemblyUtilities.GetSubComponents(elements, frameHost, superComponents, true, true);
                            CreateAddParts(layerFrames, subComponents);

                            foreach (var v in get_additional_elements_routine(frameHost).Where(x => subComponents.All(e => e.Id != x.Id)))
                            {
                                subComponents.Add(v);
                            }
                            // Elements already in an assembly are dropped, since a Revit element
                            // can belong to only one assembly.
                            subComponents.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);

                            // Only one name list is built, so the loop runs once; a break inside
                            // it leaves this loop.
                            var assembliesToCreate = new List<NameElementList>();
                            assembliesToCreate.Add(new NameElementList(assemblyName, subComponents));
                            foreach (var tbu in assembliesToCreate)
                            {
                                List<ElementId> elementIds = new List<ElementId>();


                                foreach (var el in tbu.Elements)
                                {
                                    elementIds.Add(el.Id);
                                }

                                // When the default category is not valid for these ids, the first
                                // element's category is tried. On an empty list the index throws,
                                // the exception is swallowed, and the next check decides.
                                if (!AssemblyInstance.IsValidNamingCategory(_doc, defaultAssemblyElementsCategoryId, elementIds))
                                {
                                    try
                                    {
                                        defaultAssemblyElementsCategoryId = tbu.Elements[0].Category.Id;
                                    }
                                    catch
                                    {
                                    }


                                }

                                if (Progress.IsShown)
                                {
                                    Progress.SetComment(Localization.GetString("messageCreatingAssemblyInstance"));
                                }

                                // If the category is still not valid, no assembly is made and
                                // instance stays null.
                                if (AssemblyInstance.IsValidNamingCategory(_doc, defaultAssemblyElementsCategoryId, elementIds))
                                {
                                    try
                                    {
                                        bool assemblyCreationFail = false;
                                        // Grouping creation and naming lets a failed naming be
                                        // rolled back as one unit.
                                        tGroup.Start();

                                        try
                                        {
                                            FailureHandlingUtilities.SetFailureHandling(ref transaction, failuresHandler);
                                            transaction.Start();

                                            try
                                            {
                                                // Duplicate ids are removed before creation.
                                                elementIds = elementIds.Distinct().ToList();

                                                instance = AssemblyInstance.Create(_doc, elementIds, defaultAssemblyElementsCategoryId);

                                                // Orients the assembly from the host's frame view
                                                // normal and its bottom-to-top direction, with front
                                                // and back reversed when the configuration says so.
                                                instance.UpdateTransform(frameHost, frameHost.Fv.Normal, frameHost.Fv.BottomToTop, assemblyConfig.GetReverseFrontBackViews(frameHost));

                                                if (instance != null)
                                                {
                                                    // The volume is summed over the original members
                                                    // only, not over the parts and extra elements added
                                                    // to the assembly.
                                                    var volume = GarveDex.ElementUtils.VolumeUtils.CalculateElementsVolume(elements);
                                                    FramingParameterUtils.SetParameterValue(instance, "Framing Member Volume", volume);
                                                }
                                            }
                                            finally
                                            {
                                                // The commit in finally keeps the creation even if
                                                // the transform or volume step throws. The exception
                                                // then skips adding the instance to the lists, the
                                                // group is still merged, and the outer catch
                                                // swallows it.
                                                transaction.Commit();

                                            }


                                            if (instance != null)
                                            {
                                                // Both lists track created instances, and their last
                                                // entries are removed again if naming fails.
                                                assemblyInstancesIds.Add(instance.Id);
                                                assemblyInstances.Add(instance);

                                                FailureHandlingUtilities.SetFailureHandling(ref transaction, failuresHandler);
                                                transaction.Start();
                                                try
                                                {
                                                    try
                                                    {
                                                        // The type is renamed only for a non-blank name and
                                                        // when the instance does not share its type with
                                                        // other assemblies.
                                                        if (!string.IsNullOrWhiteSpace(tbu.Name))
                                                        {
                                                            if (!instance.HasMoreThanOneAssemblyInstance())
                                                            {
                                                                instance.AssemblyTypeName = tbu.Name;
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // Reading Category tests whether the instance can
                                                        // still be used. If that throws, the loop is left
                                                        // with no prompt, and because assemblyCreationFail
                                                        // is still false the group is merged.
                                                        try
                                                        {
                                                            var c = instance.Category;
                                                        }
                                                        catch
                                                        {
                                                            break;
                                                        }

                                                        // At the prompt, Cancel sets cancelled and leaves
                                                        // the loop, so the outer group is rolled back later.
                                                        // Skip marks the creation as failed so tGroup is
                                                        // rolled back.
                                                        if (skip_this_host_and_continue != null)
                                                        {
                                                            if (!skip_this_host_and_continue())
                                                            {
                                                                cancelled = true;

                                                                break;
                                                            }
                                                        }

                                                        assemblyCreationFail = true;
                                                    }


                                                    // Runs after the naming step whether naming
                                                    // succeeded or was skipped; on a skip the rollback
                                                    // below undoes it too.
                                                    SetAssemblyExtendedData(instance, conf);


                                                }
                                                finally
                                                {
                                                    transaction.Commit();
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // On failure, the rollback undoes creation and naming,
                                            // the entries added just before are removed, and
                                            // instance is cleared so the caller sees no assembly.
                                            if (!assemblyCreationFail)
                                            {
                                                tGroup.Assimilate();
                                            }
                                            else
                                            {
                                                tGroup.RollBack();
                                                assemblyInstancesIds.RemoveAt(assemblyInstancesIds.Count - 1);
                                                assemblyInstances.RemoveAt(assemblyInstances.Count - 1);
                                                instance = null;
                                            }
                                        }

                                    }
                                    catch (Exception)
                                    {
                                    }

                                }


                            }

                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // The view phase is skipped only on cancel; it still runs when no assembly
                        // was made or when an exception was swallowed above.
                        if (!cancelled)
                        {
                            tGroup.Start();
                            try
                            {
                                FailureHandlingUtilities.SetFailureHandling(ref transaction, failuresHandler);
                                transaction.Start();
                                try
                                {
                                    // Regenerates the document after the creation transactions,
                                    // before any views are built.
                                    _doc.Regenerate();

                                    assemblyInstancesIds = AssemblyUtils.GetUniqeAssemblies(_doc, assemblyInstancesIds);
                                    List<ViewSection> detailSectionsA = null;

                                    // The ids used for views come from the list of instances
                                    // created in this call.
                                    assemblyInstancesIds = AssemblyUtils.GetCreatedAssembliesForViews(assemblyInstances);

                                    List<ViewSection> perpPlanes = null;


                                    List<ViewSchedule> schedules;
                                    List<ViewSchedule> takeOffs;

                                    if (Progress.IsShown)
                                    {
                                        Progress.SetComment(Localization.GetString("messageCreatingAssemblyViews"));
                                    }

                                    // Returns every created view and fills the schedule, take-off,
                                    // section and plane lists; the last argument comes from the
                                    // virtual CreateViewsOnlyIfLayerFramesExists.
                                    allViews = FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(_doc, assemblyInstancesIds,
                                        assemblyConfig,
                                        out detailSectionsA, out perpPlanes, out schedules, out takeOffs, layerFrames, CreateViewsOnlyIfLayerFramesExists(layerFrames));

                                    // Take-offs are appended to the schedules, so the schedule
                                    // template reaches them as well as the take-off template
                                    // below.
                                    schedules.AddRange(takeOffs);

                                    if (Progress.IsShown)
                                    {
                                        Progress.SetComment(Localization.GetString("messageHidingAssemblyViews"));
                                    }
                                    ViewSectionHidingUtils.HideViewsInViews(allViews, assemblyConfig);

                                    if (schedules != null)
                                    {
                                        // Both templates use instance, which is null when the
                                        // assembly was skipped or not made.
                                        UpdateAssembly.ApplyScheduleTemplate(instance, schedules.Cast<View>().ToList(), assemblyConfig);
                                    }

                                    if (takeOffs != null)
                                    {
                                        UpdateAssembly.ApplyTakeOffTemplate(instance, takeOffs.Cast<View>().ToList(), assemblyConfig);
                                    }

                                }
                                catch
                                {
                                }
                                finally
                                {
                                    try
                                    {
                                        // A failed commit is ignored, and the group is still
                                        // merged in the finally below.
                                        transaction.Commit();
                                    }
                                    catch
                                    {

                                    }

                                }

                            }
                            finally
                            {
                                tGroup.Assimilate();
                            }
                        }
                    }
                }
                finally
                {
                    // On cancel, the rollback removes everything, including any assembly made;
                    // otherwise all the transactions merge into one undo step named by the title.
                    if (!cancelled)
                    {
                        transGrp.Assimilate();
                    }
                    else
                    {
                        transGrp.RollBack();
                    }
                }
            }

            // True only when Cancel was chosen at the name-exists prompt.
            return cancelled;


        }

        /// <summary>
        /// Runs only with the optimization flag on. It appends parts of the layers chosen by
        /// GetLayersToAddToAssembly, together with their hosted elements, to the member list before
        /// the assembly exists.
        /// </summary>
        protected virtual void CreateAddParts(WallAndFrames layerFrames, List<Element> subComponents)
        {
            if (CreatePartsOptimization)
            {
                Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));

                var elements = AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(layerFrames.FrameHost, FrameAssemblyUtilities.GetLayersToAddToAssembly(layerFrames.FrameHost), layerFrames.FrameHost.Fv.BottomToTop);
                subComponents.AddRange(elements);
            }
        }

        /// <summary>
        /// The base always returns true; the value goes to view creation.
        /// </summary>
        protected virtual bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
            return true;
        }

        /// <summary>
        /// Saves the configuration data on the instance and writes the shared parameters stamped
        /// with the current local time.
        /// </summary>
        protected virtual void SetAssemblyExtendedData(AssemblyInstance instance, DefaultWorkShopmanager conf)
        {
            FrameAssemblyInfoExtensions.Perist(new FrameAssemblyInfo(conf.GetConfigurationData()), instance);

            AssemblyInfo.SetSharedParameterValues(new List<Element> { instance }, conf, DateTime.Now);
        }

        /// <summary>
        /// Hook for extra members; the base adds none, and the caller skips any element whose id is
        /// already listed.
        /// </summary>
        protected virtual List<Element> GetAdditionalElementsForAssembly(FramingHost frameHost)
        {
            return new List<Element>();
        }

        /// <summary>
        /// Adds parts for the chosen layers to an existing assembly. CreateAssembly calls it before
        /// its CreateParts transaction starts, and CreateNamedAssembly calls it inside its own
        /// transaction.
        /// </summary>
        protected virtual void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost, AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
          
            Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));
            AssemblyPartsByConfigUtilities.CreateAddParts(frameHost.FrameHost, assembly,FrameAssemblyUtilities.GetLayersToAddToAssembly(frameHost.FrameHost), assemblyConfig, frameHost);
        }

        /// <summary>
        /// Returns false only for Cancel. SkipAndContinue and any other answer return true, and a
        /// blank answer is first turned into Skip. Progress is hidden while the box is open and
        /// shown again before returning.
        /// </summary>
        public static bool PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists()
        {
            var buttons = new List<MessageBoxExButton>();
            buttons.Add(new MessageBoxExButton(MessageBoxResultCustom.SkipAndContinue.ToString(),
                FramingLocalizationUtils.GetString("globalMessageSkipThisHostAndContinue")));
            buttons.Add(new MessageBoxExButton(MessageBoxResultCustom.Cancel.ToString(),
                Localization.GetString("buttonCancel")));

            Progress.Hide(false);
            var res = MessageBoxExWPF.Show(FramingLocalizationUtils.GetString("globalMessageAssemblyNameAlreadyExists"),
                ConfigAppDomain.GetComponentDisplayName(), buttons, MessageBoxExIcons.Question);
            if (string.IsNullOrWhiteSpace(res))
                res = MessageBoxResultCustom.Skip.ToString();
            Progress.Show(false, false);
            switch (res)
            {
                case nameof(MessageBoxResultCustom.SkipAndContinue):
                    return true;

                case nameof(MessageBoxResultCustom.Cancel):
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Commits the open global transaction and applies the stored failure options again,
        /// ignoring any exception from this; it then runs a fresh creator without a tagging manager
        /// over the hosts.
        /// </summary>
        public Result CreateAssemblyMock(List<WallAndFrames> frameHosts)
        {
            try
            {
                GlobalTransaction.Transaction.Commit();
                GlobalTransaction.Transaction.SetFailureHandlingOptions(GlobalTransaction.FailOpt);
            }
            catch
            {
            }


            var manager = new FrameAssemblyCreator(_uiApp, _documentParameterProvider);
            return manager.CreateAssembly(frameHosts);
        }

        #region Validation

        /// <summary>
        /// A null host is Invalid and a blank mark leads to the numbering dialogs. Any other mark
        /// goes to the invalid-character check, whose result is returned unchanged.
        /// </summary>
        ValidationResult Validate(FramingHost frameHost, int frameHostIndex, int frameHostsCount)
        {
            if (frameHost == null)
            {
                return ValidationResult.Invalid;
            }

            var hostMark = frameHost.DirectFrameHost.GetMark();

            if (string.IsNullOrWhiteSpace(hostMark))
            {
                return EnsureHostMarkParameterIsSet(frameHost, frameHostIndex, frameHostsCount);
            }
            else
            {
                var validator = new AssemblyNameDoesNotContainsInvalidCharactersValidator();
                return validator.Validate(hostMark);
            }
        }

        /// <summary>
        /// Offers to number all hosts, to skip this host, or to cancel. Skip is offered only when
        /// hosts remain: for host 5 of 5, 5 &lt; 5 is false, so the skip text is null.
        /// </summary>
        ValidationResult EnsureHostMarkParameterIsSet(FramingHost frameHost, int frameHostIndex, int frameHostsCount)
        {
            if (frameHost == null)
            {
                return ValidationResult.Invalid;
            }

            var firstColumnCaption = GLOBAL_STATE.GetToolFrameHostString();
            var firstColumnText = frameHost.DirectFrameHost.GetFamilyAndTypeName();
            // The host's element id fills the second column as an int or a long.
            var secondColumnText = frameHost.DirectFrameHost.Id.IntOrLong();
            var uiApp = _uiApp ;
            // The Revit main window's extents place the dialogs; when they are null, the position
            // values stay unset.
            var mainWindowExtents = uiApp.MainWindowExtents;
            var vm = new ValidationActionSelectionDialogVM
            {
                DialogTitle = FramingLocalizationUtils.GetString("cCreateAssembly"),
                HeaderText = FramingLocalizationUtils.GetString("assemblyCreationValidationLabel"),
                FirstColumnHeaderText = firstColumnCaption,
                SecondColumnHeaderText = FramingLocalizationUtils.GetString("globalCaptionId"),
                FirstColumnText = firstColumnText,
                SecondColumnText = secondColumnText.ToString(),
                SubHeaderText = FramingLocalizationUtils.GetString("howToProceedLabel"),
                ConfirmationText = FramingLocalizationUtils.GetString("numberAllLabel"),
                SecondaryActionText = frameHostIndex < frameHostsCount ? FramingLocalizationUtils.GetString("skipHostLabel") : null,
                ParentWindowRight = mainWindowExtents?.Right,
                ParentWindowLeft = mainWindowExtents?.Left,
                ParentWindowBottom = mainWindowExtents?.Bottom,
                ParentWindowTop = mainWindowExtents?.Top
            };

            var dialog = new ValidationActionSelectionDialog(vm);
            // Progress is hidden while the dialog is open; the cancel and skip paths show it
            // again, and the numbering paths leave it hidden.
            Progress.Hide();
            var result = dialog.ShowDialog();

            // ShowDialog gives a nullable bool, and anything other than true cancels the whole
            // operation.
            if (result != true)
            {
                Progress.Show(false, false);
                return ValidationResult.InvalidAndCancelOperation;
            }


            // The secondary action is the skip option.
            if (vm.IsSecondaryActionInvoked)
            {
                Progress.Show(false, false);
                return ValidationResult.InvalidSkipAndContinueOperation;
            }

            

            var confirmation = FramingLocalizationUtils.GetString("numberAllConfirmationLabel");
            // The confirmation label is formatted with the command name wrapped in bold tags.
            var confirmationText = confirmation.FormatInvariant("<b>" + FramingLocalizationUtils.GetString("cCreateAssembly") + "</b>");
            var confirmDialog = new ValidationActionConfirmationDialog(new ValidationActionConfirmationDialogVM
            {
                DialogTitle = FramingLocalizationUtils.GetString("numberHostsLabel"),
                Text = confirmationText,
                ParentWindowRight = mainWindowExtents?.Right,
                ParentWindowLeft = mainWindowExtents?.Left,
                ParentWindowBottom = mainWindowExtents?.Bottom,
                ParentWindowTop = mainWindowExtents?.Top
            });


            var confirmDialogResult = confirmDialog.ShowDialog();



            // Declining here cancels the whole operation, not just this host.
            if (confirmDialogResult != true)
            {
                return ValidationResult.InvalidAndCancelOperation;
            }

            // After confirmation, the caller numbers the hosts with FrameHostSorter and ends the
            // run.
            return ValidationResult.InvalidHostNumberingNeeded;
        }
        #endregion

        /// <summary>
        /// One assembly of the frames of the hosts that the user picks (in level and id order), named by their marks
        /// joined by "-".
        /// </summary>
        public Result CreateMultiHostAssembly()
        {
            // Hosts without frames are filtered out. An empty selection gives a null configuration
            // and the result Cancelled, while an exception from the pick itself leaves this
            // method.
            var frameHosts = PickFrameHosts();
            var conf = GetConfiguration(frameHosts);
            // For example, marks W1 and W2 give the name W1-W2; the first host sets the
            // orientation, layers and views.
            return conf != null && CreateNamedAssembly(frameHosts, string.Join("-", frameHosts.Select(x => x.FrameHost.DirectFrameHost.GetMark())), conf)
                ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// The assembly of the picked host's frames and, of the same name, one of each framed host like it (those that
        /// its frames are copied to when framing similar hosts).
        /// </summary>
        public Result CreateAssemblyFromSimilarHosts()
        {
            // The first sorted pick and the similar hosts found by CopyFramesToSimilar, wrapped
            // and filtered like the pick, each get an assembly named with the picked mark.
            var picked = PickFrameHosts().FirstOrDefault();
            var frameHosts = picked == null ? new List<WallAndFrames>()
                : new[] { picked }.Concat(CopyFramesToSimilar.GetSimilarHosts(picked.FrameHost).Select(WallAndFrames.Get).Where(IsValidForAssemblyCreation)).ToList();
            var conf = GetConfiguration(frameHosts);
            // With nothing picked the list is empty, so conf is null and Cancelled returns before
            // picked is read. All stops at the first host whose assembly is not made.
            return conf != null && frameHosts.All(x => CreateNamedAssembly(new List<WallAndFrames> { x }, picked.FrameHost.DirectFrameHost.GetMark(), conf))
                ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// The same prompt and flags as CreateAssembly, sorted by level and id and then limited to
        /// hosts that have frames.
        /// </summary>
        private List<WallAndFrames> PickFrameHosts()
        {
            return SortUtilities.SortByLevelAndId(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiApp.ActiveUIDocument,
                FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly"), true, false, false, false, false, true)).Where(IsValidForAssemblyCreation).ToList();
        }

        /// <summary>
        /// An empty list returns null without asking the configuration system.
        /// </summary>
        private DefaultWorkShopmanager GetConfiguration(List<WallAndFrames> frameHosts)
        {
            return frameHosts.Count == 0 ? null : new FrameAssemblyConfigurationSystem(_uiApp).GetAssemblyConfigFramingTools(frameHosts) as DefaultWorkShopmanager;
        }

        /// <summary>
        /// One assembly of the hosts' frames with the parts of their framed layers and the configuration's views; false
        /// where it was cancelled or not made.
        /// </summary>
        private bool CreateNamedAssembly(List<WallAndFrames> frameHosts, string name, DefaultWorkShopmanager conf)
        {
            // Members of all the hosts go into one assembly, and frameHosts[0] supplies the
            // transform, layers and views. The list is never empty here, because GetConfiguration
            // returns a configuration only for hosts.
            var views = new List<View>();
            if (CreateFrameAssembly(frameHosts.SelectMany(GetMembersForCreateAssembly).ToList(), name, frameHosts[0], conf.AssemblyViewsConfig, out var assembly, ref views, conf) || assembly == null)
                return false;
            // Parts for every host and the SDC parameter are set in one transaction; none of the
            // later steps of CreateAssembly run here.
            var t = new Transaction(_doc, Localization.GetString("cCreateAssembly"));
            t.Start();
            foreach (var frameHost in frameHosts)
                PostAssemblyCreationCreateAddParts(frameHost, assembly, conf.AssemblyViewsConfig);
            assembly.SetParameterValue(GLOBAL_SETTINGS.SDC, conf.ConfigurationName);
            t.Commit();
            return true;
        }
    }


}
