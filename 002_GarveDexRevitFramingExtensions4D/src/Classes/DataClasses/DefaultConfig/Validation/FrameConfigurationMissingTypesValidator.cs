/*
 * Connects a MainWindow to the shared missing-types log in FramingMissingTypesErrorLoger and shows
 * a report of the types that the current framing, opening or details configuration lacks. The
 * constructor hooks the window's change delegates and its ContentRendered event. The report is
 * therefore built when the window first renders, and again whenever the configuration changes
 * while the window is visible. Each report filters the shared LogItems by the configuration GUID
 * and tags each entry with the tree tab and rule provider that hold the missing type. It then
 * opens the report form with a refresh callback, which re-validates and either closes the report
 * or rebuilds it. The report's two buttons pass the filtered entries to a family loader or a type
 * builder, then close the window and, optionally, its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.ElementUtils.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation
{
    /// <summary>
    /// One instance serves one MainWindow. The constructor assigns the window's change delegates
    /// rather than adding to them, so a second validator built on the same window replaces the
    /// first one's change handling.
    /// </summary>
    public class FrameConfigurationMissingTypesValidator
    {
        /// <summary>
        /// The window whose tree tabs, current configuration and visibility drive every report; it
        /// is also the window closed after a button action.
        /// </summary>
        private readonly MainWindow _form;
        /// <summary>
        /// Built only on first use, which is the first Load Families click. The type builder below,
        /// by contrast, is created in the constructor with the same document.
        /// </summary>
        private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
        private readonly BuildMissingTypesService _typesBuilder;
        /// <summary>
        /// Optional; when it is null, only _form is closed after a button action.
        /// </summary>
        private readonly WeakAction _closeParentForm;
        /// <summary>
        /// Holds the filtered entries of the report shown last. Both buttons pass this list, so
        /// whichever report was opened most recently decides what gets loaded or built.
        /// </summary>
        public List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();

        public FrameConfigurationMissingTypesValidator(MainWindow form, Document doc, WeakAction closeParentForm = null)
        {
            _closeParentForm = closeParentForm;
            _form = form;
            // Plain assignment, not +=, so these delegates point only at this validator's
            // handlers.
            _form.ConfigurationChanged = FrameConfigurationChanged;
            _form.OpenningConfigurationChanged = OpeningConfigurationChanged;
            // Builds the first report once the window has drawn its content. Window types other
            // than Opening and Framing get no report at this point.
            _form.ContentRendered += (sender, args) =>
            {
                if (_form.WindowType == MainWindowType.Opening)
                {
                    ShowMissingTypesReportForOpeningConfig();
                    return;
                }
                if (_form.WindowType == MainWindowType.Framing)
                {
                    ShowMissingTypesReportForFramingConfig();
                }
                
            };

            _familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(() => new LoadMissingTypesFromLibraryService(doc));
            _typesBuilder = new BuildMissingTypesService(doc);

        }

        /// <summary>
        /// The passed configuration is not used; the report always reads
        /// _form.CurrentConfiguration. Reports are only rebuilt while the window is visible, so a
        /// change made before it is shown is handled by the ContentRendered handler instead.
        /// </summary>
        private void FrameConfigurationChanged(FrameConfigurationInfo config)
        {
            if (_form.IsVisible)
            {
                ShowMissingTypesReportForFramingConfig();
            }
        }
        private void ShowMissingTypesReportForFramingConfig()
        {
            // Any exception raised while building or showing the report is swallowed by the empty
            // catch at the end and does not reach the caller.
            try
            {
                var config = _form.CurrentConfiguration;
                // A null configuration, or one already marked valid, takes the else branch and
                // closes the report.
                if (config != null && config.IsValid == false)
                {
                    // ToList makes a separate list, so later changes to the list do not touch the
                    // shared LogItems. The entries themselves are shared objects, however, so
                    // their LocationOnForm values set below are visible in the shared log too.
                    var missingInfoForCurrentConfiguration =
                        FramingMissingTypesErrorLoger.LogItems.Where(x => x != null)
                            .Where(x => x.FramingUid == config.GUID).ToList();
                    // No logged entries for this GUID means nothing is missing any more. The
                    // report is closed, the configuration is marked valid and the window reloads,
                    // so the UI drops its invalid state.
                    if (missingInfoForCurrentConfiguration.Count == 0)
                    {
                        FramingMissingTypesErrorLoger.CloseForm();
                        config.IsValid = true;
                        FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                        _form.ReloadConfigurationInUI();
                        return;
                    }
                    // Tags each entry with where its missing type sits, in the form "tab ->
                    // provider". For example, tab "Walls" and provider "Studs" give "Walls ->
                    // Studs". Every tab and provider is visited and no loop stops early, so when
                    // several providers hold the type the last one visited wins. Entries that are
                    // never matched keep whatever LocationOnForm they already had.
                    foreach (var t in _form.WPF.TreeTabs)
                    {
                        foreach (var p in t.RuleParamProvider)
                        {
                            // Reflection collects the provider's properties of two kinds: general
                            // type infos and serialized opening types. Either list may be empty,
                            // and each list is matched separately below.
                            var props = ReflectionUtilsWithExclude.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>(p);
                            var props_openingConfig =
                                ReflectionUtilsWithExclude
                                    .FindPropertiesOfTypeFramingMissingTypesReport<GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType>(p);
                            
                            if (props.Count>0)
                            {
                                foreach (var logItem in missingInfoForCurrentConfiguration)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo);
                                        // Both searches must find something. An instance that is
                                        // only Equals-equal, without being the same reference,
                                        // does not set the location.
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }

                                    // TypeInfo2 is checked the same way; when found, it overwrites
                                    // any location already set from TypeInfo.
                                    if (logItem.TypeInfo2 != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo2));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo2);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                }
                            }

                            // The same matching is done against the serialized opening-type
                            // properties; only TypeInfo and TypeInfo2 are compared here.
                            if (props_openingConfig.Count > 0)
                            {
                                foreach (var logItem in missingInfoForCurrentConfiguration)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        var typeMatch =
                                            props_openingConfig.Find(
                                                x => x.Equals(logItem.TypeInfo));
                                        var exactTypeMatch =
                                            props_openingConfig.Find(
                                                x => x == logItem.TypeInfo);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        var typeMatch =
                                            props_openingConfig.Find(
                                                x => x.Equals(logItem.TypeInfo2));
                                        var exactTypeMatch =
                                            props_openingConfig.Find(
                                                x => x == logItem.TypeInfo2);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // While GetForm and ShowReportFraming run, the shared LogItems holds only this
                    // configuration's entries. The full list is put back right after, so entries
                    // for other configurations stay logged.
                    var oldlist = FramingMissingTypesErrorLoger.LogItems;
                    FramingMissingTypesErrorLoger.LogItems = missingInfoForCurrentConfiguration;
                    _currentConfigurationLogItems = missingInfoForCurrentConfiguration;
                    var form = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form);
                    // Both handlers act on _currentConfigurationLogItems, which was set just above
                    // to this report's entries.
                    form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                    form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                    // The callback runs Refresh on this same configuration object. Refresh
                    // re-validates it and either closes the report or comes back into this method.
                    FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () => Refresh(config), form);
                    FramingMissingTypesErrorLoger.LogItems = oldlist;
                }
                else
                {
                    FramingMissingTypesErrorLoger.CloseForm();
                }
            }catch { }
        }

        /// <summary>
        /// Follows the same flow as the framing report, for the opening or joined configuration of
        /// the window. There is no try/catch here, so exceptions propagate to the caller.
        /// OpeningConfigurationChanged wraps its call in a try/catch, but the ContentRendered
        /// handler does not.
        /// </summary>
        private void ShowMissingTypesReportForOpeningConfig()
        {
            var openingConfig = _form.GetCurrentOpeningConfiguration();
            var joinedOpeningConfig = _form.GetCurrentJoinedOpeningConfiguration();
            // The cast to the shared interface lets ?? choose between the two configuration types.
            // It takes the opening configuration when present, otherwise the joined one, which may
            // also be null.
            GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs.IXmlConfigurationBase config = 
                (IXmlConfigurationBase)openingConfig ?? joinedOpeningConfig;
            if (config != null)
            {
                // Needs a non-blank name as well as an invalid state. Any other non-null case,
                // including a valid configuration, closes the opening report.
                if (!config.IsValid&&!string.IsNullOrWhiteSpace(config.ConfigurationName))
                {
                    var missingInfoForCurrentConfiguration =
                        FramingMissingTypesErrorLoger.LogItems.Where(x => x != null)
                            .Where(x => x.FramingUid == config.GUID).ToList();
                    if (missingInfoForCurrentConfiguration.Count == 0)
                    {
                        FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                        config.IsValid = true;
                        FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                        _form.ReloadConfigurationInUI();
                        return;
                    }
                    foreach (var t in _form.WPF.TreeTabs)
                    {
                        foreach (var p in t.RuleParamProvider)
                        {
                            var props = ReflectionUtilsWithExclude.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>(p);
                            var props_openingConfig =
                                ReflectionUtilsWithExclude
                                    .FindPropertiesOfTypeFramingMissingTypesReport<GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType>(p);

                            if (props.Count > 0)
                            {
                                foreach (var logItem in missingInfoForCurrentConfiguration)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo2));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo2);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                    // TypeInfo3 is matched only in this path, and only against the
                                    // CommonTypeInfoBase properties. When found, it overwrites a
                                    // location set from TypeInfo or TypeInfo2.
                                    if (logItem.TypeInfo3 != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo3));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo3);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                }
                            }

                            // For the serialized opening-type properties, only TypeInfo and
                            // TypeInfo2 are compared, as in the framing report.
                            if (props_openingConfig.Count > 0)
                            {
                                foreach (var logItem in missingInfoForCurrentConfiguration)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        var typeMatch =
                                            props_openingConfig.Find(
                                                x => x.Equals(logItem.TypeInfo));
                                        var exactTypeMatch =
                                            props_openingConfig.Find(
                                                x => x == logItem.TypeInfo);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        var typeMatch =
                                            props_openingConfig.Find(
                                                x => x.Equals(logItem.TypeInfo2));
                                        var exactTypeMatch =
                                            props_openingConfig.Find(
                                                x => x == logItem.TypeInfo2);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The same temporary swap of the shared log as in the framing report, restored
                    // once the report has been shown.
                    var oldlist = FramingMissingTypesErrorLoger.LogItems;
                    FramingMissingTypesErrorLoger.LogItems = missingInfoForCurrentConfiguration;
                    _currentConfigurationLogItems = missingInfoForCurrentConfiguration;
                    var form = FramingMissingTypesErrorLoger.GetFormOpeningConfigurations(config.ConfigurationName, _form);
                    form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                    form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                    // The window's OpeningConfData is read once here and captured by the callback.
                    // A later reassignment of that property therefore does not change what Refresh
                    // receives.
                    var openingConfData = _form.OpeningConfData;
                    FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () => Refresh(config, openingConfData), form);
                    FramingMissingTypesErrorLoger.LogItems = oldlist;
                }
                else
                {
                    FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                }
            }            
        }

        /// <summary>
        /// Called from the report's refresh callback. It recomputes validity from scratch instead
        /// of trusting the entries already logged.
        /// </summary>
        public void Refresh(FrameConfigurationInfo config)
        {
            try
            {
                // Entries for this GUID are cleared first, so stale ones do not reappear when the
                // report is rebuilt below.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                // Re-validation reads the global document, the beam cache and the details cache,
                // not the window's state.
                var allTypesValid = config.IsAllTypesValid(GLOBAL_SETTINGS.DocumentStatic, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                config.IsValid = allTypesValid;
                if (config.IsValid)
                {
                    FramingMissingTypesErrorLoger.CloseForm();
                    // The configuration is valid now, so the report closes and the window reloads
                    // to show the configuration without its invalid state.
                    _form.ReloadConfigurationInUI();
                }
                else
                {
                    // Still invalid: FrameConfigurationChanged rebuilds the report, but only while
                    // the window is visible.
                    FrameConfigurationChanged(config);
                }
            }catch { }
        }
        /// <summary>
        /// Uses the lazily built loader; the first click creates it with the document passed to the
        /// constructor.
        /// </summary>
        private void ButtonLoadFamiliesOnClick(object sender, RoutedEventArgs e)
        {
            ExecuteActionAndClose(() => _familyLoader.Value.Load(_currentConfigurationLogItems));
        }

        private void ButtonBuildTypesOnClick(object sender, RoutedEventArgs e)
        {
            ExecuteActionAndClose(() => _typesBuilder.Build(_currentConfigurationLogItems));
        }

        /// <summary>
        /// Runs a button's work, then closes the window and its parent. Exceptions are swallowed by
        /// the empty catch, both here and when the bundle runs immediately.
        /// </summary>
        private void ExecuteActionAndClose(Action action)
        {
            try
            {
                // Bundles the work with closing this window and then the parent through
                // _closeParentForm. The windows close only after the action has returned without
                // throwing.
                Action a = () =>
                {
                    action();
                    _form.Close();
                    if (_closeParentForm != null) { _closeParentForm.Execute(); }
                };
                // Framing and Opening windows route the bundle through the task executor looked up
                // by name. If no executor is found, ?. skips the call and nothing runs, not even
                // the close. Other window types run the bundle at once on the calling thread.
                if (_form.WindowType == MainWindowType.Framing || _form.WindowType == MainWindowType.Opening)
                {
                    var modellesTaskExecutor =
                        TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                    modellesTaskExecutor?.Invoke(a);
                }
                else
                {
                    a();
                }
            }
            catch { }
        }

        /// <summary>
        /// Both parameters are ignored. The report is built from the window's current opening or
        /// joined configuration, and only while the window is visible.
        /// </summary>
        public void OpeningConfigurationChanged(IXmlConfigurationBase configBase,FrameConfigurationData openingConfData)
        {
            try
            {
                if (_form.IsVisible)
                {
                    ShowMissingTypesReportForOpeningConfig();
                }
            }
            catch { }
        }

        /// <summary>
        /// The opening counterpart of Refresh. It clears this GUID's entries, re-validates by
        /// concrete type, then closes the report or rebuilds it.
        /// </summary>
        public void Refresh(IXmlConfigurationBase config, FrameConfigurationData openingConfData)
        {
            try
            {
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                // Opening configurations are validated against the current structural material,
                // the global beam cache and their full path within openingConfData, built with an
                // empty second argument.
                if (config is FrameInfoOpeningConfig)
                {
                    var localConfig = config as FrameInfoOpeningConfig;
                    var allTypesValid = localConfig.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, localConfig.GetFullPath(openingConfData, ""));
                    config.IsValid = allTypesValid;
                }
                // Joined configurations use the beam cache's LastSeenTypesFilter, which is passed
                // as null when the cache itself is null. A configuration of neither type keeps its
                // previous IsValid, and that value then picks the branch below.
                if (config is JoinedOpeningConfig)
                {
                    var allTypesValid = (config as JoinedOpeningConfig).IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter);
                    config.IsValid = allTypesValid;
                }
                
                if (config.IsValid)
                {
                    FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                    _form.ReloadConfigurationInUI();
                }
                else
                {
                    // Still invalid: the opening report is rebuilt through the handler that checks
                    // visibility.
                    OpeningConfigurationChanged(config, openingConfData);
                }
            }catch { }
        }

        /// <summary>
        /// Details variant of the report. Entries already fixed by a user selection are dropped
        /// before deciding whether anything is still missing.
        /// </summary>
        public void DetailsConfigurationChanged(IXmlConfigurationBase config)
        {
            try
            {
                // config?.IsValid == false is false for a null configuration, so a null or valid
                // configuration closes the report.
                if (config?.IsValid == false)
                {
                    var missingInfoForCurrentConfiguration =
                            FramingMissingTypesErrorLoger.LogItems.Where(x => x != null)
                                .Where(x => x.FramingUid == config.GUID).ToList();
                    // Counted before the fixed entries are dropped, so the message below appears
                    // only when there were entries and every one was resolved. For example, 3
                    // entries that all have FixedByUserSelection set give a count of 3 and an
                    // empty list, so the message shows; 0 entries give no message.
                    var numberLogItems = missingInfoForCurrentConfiguration.Count;
                    // An entry counts as fixed when TypeInfo or TypeInfo2 has a
                    // FixedByUserSelection; TypeInfo3 is not looked at.
                    missingInfoForCurrentConfiguration.RemoveAll(x => x.TypeInfo?.FixedByUserSelection!=null);
                    missingInfoForCurrentConfiguration.RemoveAll(x => x.TypeInfo2?.FixedByUserSelection != null);
                    if (missingInfoForCurrentConfiguration.Count == 0)
                    {
                        FramingMissingTypesErrorLoger.CloseForm();
                        config.IsValid = true;
                        // This RemoveAll does clear entries from the shared log, because the fixed
                        // entries were removed only from the local copy.
                        FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                        if (numberLogItems > 0)
                        {
                            MessageBoxUtilities.ShowMessage1("All missing types fixed.",icon: System.Windows.Forms.MessageBoxIcon.Warning,true);
                        }
                        _form.ReloadConfigurationInUI();
                        return;
                    }
                    // Only CommonTypeInfoBase properties are searched for details, with the same
                    // last-match-wins tagging on TypeInfo and TypeInfo2.
                    foreach (var t in _form.WPF.TreeTabs)
                    {
                        foreach (var p in t.RuleParamProvider)
                        {
                            var props = ReflectionUtilsWithExclude.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>(p);
                            if (props.Count > 0)
                            {
                                foreach (var logItem in missingInfoForCurrentConfiguration)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        var typeMatch =
                                            props.Find(
                                                x => x.Equals(logItem.TypeInfo2));
                                        var exactTypeMatch =
                                            props.Find(
                                                x => x == logItem.TypeInfo2);
                                        if (typeMatch != null && exactTypeMatch != null)
                                        {
                                            logItem.LocationOnForm = t.Name + " -> " + p.DisplayName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The same temporary swap of the shared log as in the other reports, so the
                    // details report sees only the entries that are still unresolved.
                    var oldlist = FramingMissingTypesErrorLoger.LogItems;
                    FramingMissingTypesErrorLoger.LogItems = missingInfoForCurrentConfiguration;
                    _currentConfigurationLogItems = missingInfoForCurrentConfiguration;
                    var form = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form,true);
                    form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                    form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                    // The refresh callback is RefreshDetails, which re-validates a details
                    // configuration and then comes back into this method.
                    FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () => RefreshDetails(config), form);
                    FramingMissingTypesErrorLoger.LogItems = oldlist;
                }
                else
                {
                    FramingMissingTypesErrorLoger.CloseForm();
                }
            }
            catch { }
            
        }

        /// <summary>
        /// Does nothing for configurations that are not FrameDetailsConfiguration. Unlike the other
        /// refresh methods, it calls DetailsConfigurationChanged directly with no visibility check,
        /// and that method closes the report itself when the configuration has become valid.
        /// </summary>
        public void RefreshDetails(IXmlConfigurationBase config)
        {
            var detailsConfig = config as GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.FrameDetailsConfiguration;
            if (detailsConfig != null)
            {
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);

                // Validity is recomputed from the global details cache, after this GUID's entries
                // have been cleared from the shared log.
                detailsConfig.IsValid = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.FrameDetailsConfigurationUtils.IsAllTypesValid(detailsConfig, GLOBAL_SETTINGS.GlobalDetailsStatic);
                DetailsConfigurationChanged(config);
            }
        }
    }
}
