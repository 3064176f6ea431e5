/*
 * Opens the sheathing or paneling configuration window for the view-model type T in one of three
 * modes: general editing, editing for an existing part layer, or editing for an opening. Every
 * public entry point first calls InitializeConfigurationWindow, which picks the window GUID, title
 * and settings file from T, returns null when the window is already open, builds the config
 * manager for the mode and binds the current configuration. The entry point then adds its own
 * controls and event handlers and shows the window modally. In general mode a host-link panel is
 * added whose link info is loaded only on first use and kept in step with duplicate, rename and
 * delete of configurations.
 */
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

using GarveDex.Common.UI;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;
using GarveDex.DataAnalytics.GoogleAnalytics;
using GarveDex.ElementExtentions;
using GarveDex.HelpWindow.ToolTipModlessWindow;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Forms.HostLink;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.Converters;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Window = System.Windows.Window;
using Binding = System.Windows.Data.Binding;
using Localization = Ac.Mui.Localization;
using Config = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// All members are static, so no state is kept between calls; each call builds its own window,
    /// controls and handlers.
    /// </summary>
    public class TMainWindow2PartOrSheathingConfigurationShower
    {
        /// <summary>
        /// InitializeConfigurationWindow uses these three together when T is
        /// SheathingConfigurationVM: the GUID identifies the window to TMainWindow2Shower, the key
        /// gives the localized part of the title, and the file holds the window settings.
        /// </summary>
        const string SheathingConfigWindowGuid = "885E2319-03C4-4244-A7D1-415637538664";
        const string SheathingConfigWindowTitleMessageKey = "cSheathingConfigurationForm";
        const string SheathingConfigWindowSettingsFilename = "SheathingConfigutationWindowSettings.xml";

        /// <summary>
        /// The part-configuration counterparts of the sheathing constants, chosen when T is
        /// PartConfigurationVM.
        /// </summary>
        const string PartConfigWindowGuid = "E15FBE58-E4A4-471E-B4D3-7E87CDA0374A";
        const string PartConfigWindowTitleMessageKey = "globalCaptionPartSettingsForm";
        const string PartConfigWindowSettingsFilename = "PartConfigutationWindowSettings.xml";

        const string HideUnusedTabsLabelKey = "labelHideUnusedTabs";

        /// <summary>
        /// General editor. The repository argument is passed on, but InitializeConfigurationWindow
        /// replaces it with PartOrSheathingConfigurationVmRepository&lt;T&gt;.GetRepository() in
        /// this mode, so the caller's value is not used. The result is null when the window is
        /// already open, otherwise the ShowDialog result.
        /// </summary>
        public static bool? ShowForm<T>(UIApplication uiApp, GenericRepository<T> repository = null)
            where T : class, GarveDex.Repository.Configuration.IXmlConfiguration,
            GarveDex.Repository.Configuration.IXmlConfigurationWithPersistance<T>, new()
        {
            var shower = InitializeConfigurationWindow(uiApp, repository, isModification: false);
            if (shower == null)
            {
                // Null tells the caller the dialog was not shown, which differs from a false or
                // null dialog result only by this early exit.
                return null;
            }

            // Host-link controls are only added in this mode because AddHostLinkControls casts the
            // manager to PartOrSheathingConfigurationVmConfigManager<T>, which only the
            // non-modification path creates.
            AddHostLinkControls(uiApp.ActiveUIDocument.Document, shower);

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Adds an expander button and a host-link settings panel and wires them to the
        /// configuration list. The FrameHostTypesMegaConfig is built from the document only when
        /// first needed: on expanding the panel, on a duplicate, rename or delete, or never if none
        /// of these happen.
        /// </summary>
        private static void AddHostLinkControls<T>(Document document,
            TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower)
            where T : class, GarveDex.Repository.Configuration.IXmlConfiguration,
            GarveDex.Repository.Configuration.IXmlConfigurationWithPersistance<T>, new()
        {
            // If T is neither type, both flags are false: duplicate, rename and delete then change
            // nothing in the link info, and layer selection skips both type filters.
            bool isSheathingConfig = typeof(T) == typeof(SheathingConfigurationVM);
            bool isPanelingConfig = typeof(T) == typeof(PartConfigurationVM);

            var hostLinkButton = new HostLinkButton();

            var frameHostTypesConfigLazy = new Lazy<FrameHostTypesMegaConfig>(() =>
                FrameHostTypesMegaConfig.GetAllLinkInfo(document));

            var hostLinkSettings = new HostLinkSettings();
            // Testing the type rather than null matters because once the panel is in the window it
            // inherits the window's DataContext, which is not the link config.
            Action ensureHostLinkSettingsLoaded = () =>
            {
                if (!(hostLinkSettings.DataContext is FrameHostTypesMegaConfig))
                {
                    hostLinkSettings.DataContext = frameHostTypesConfigLazy.Value;
                }
            };

            // AddValueChanged keeps a strong reference to the handler, so the handler is removed
            // when the window closes.
            var isExpandedDependencyProperty = DependencyPropertyDescriptor
                .FromProperty(HostLinkButton.IsExpandedProperty, typeof(HostLinkButton));

            EventHandler isExpandedChangedHandler = (sender, args) =>
            {
                if (hostLinkButton.IsExpanded)
                {
                    ensureHostLinkSettingsLoaded();
                }
            };
            isExpandedDependencyProperty.AddValueChanged(hostLinkButton, isExpandedChangedHandler);
            shower.Form.Closed += (sender, args) =>
                isExpandedDependencyProperty.RemoveValueChanged(hostLinkButton, isExpandedChangedHandler);

            // The panel is shown or hidden as the button's IsExpanded changes, through the
            // BoolToVisibleOrHidden converter.
            var binding = new Binding("IsExpanded")
            {
                Source = hostLinkButton,
                Converter = new BoolToVisibleOrHidden(),
            };
            hostLinkSettings.SetBinding(UIElement.VisibilityProperty, binding);

            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hostLinkButton);

            // One default column gives the panel the whole width of the second row.
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Clear();
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Add(new ColumnDefinition());
            shower.Form.SecondRowGridPlaceholder.Children.Add(hostLinkSettings);

            // make sure the host link settings are guaranteed persisted on save
            shower.Form.buttonSave.Click += (sender, args) =>
            {
                // Persists only if the link config was ever created; otherwise there is nothing
                // changed to save and no link info is loaded just for saving.
                if (frameHostTypesConfigLazy.IsValueCreated)
                {
                    frameHostTypesConfigLazy.Value.Persist();
                }
            };

            // bind determining which host link config is used for this config
            var configManager = shower.ConfigManager
                as PartOrSheathingConfigurationVmConfigManager<T>;

            // A duplicated configuration is looked up by GUID among the repository's base infos;
            // if found, it is registered in the link info under its name and GUID with type NONE,
            // as a sheathing or paneling config according to T.
            configManager.ConfigurationDuplicated += (object sender,
                ConfigurationDuplicatedEventArgs args) =>
            {
                var configuration = PartOrSheathingConfigurationVmRepository<T>
                    .GetRepository()
                    .GetConfigBaseInfo(trueToGetNotSaveToSettingsConfigurationTooIfPossible: false)
                    .Find(x => x.GUID == args.ConfigurationId);

                // No matching base info means nothing is added to the link info.
                if (configuration == null)
                {
                    return;
                }

                var sheathingConfig = new FrameConfigurationBase(
                    configuration.ConfigurationName,
                    configuration.GUID,
                    Config.ConfigurationType.NONE,
                    0,
                    configuration.ConfigurationName);

                if (isSheathingConfig)
                {
                    frameHostTypesConfigLazy.Value.AddNewSheathingConfig(sheathingConfig);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfigLazy.Value.AddNewPanelingConfig(sheathingConfig);
                }
            };

            // Keeps the link info's name for this configuration in step with the list; touching
            // Value loads the link info if it was not loaded yet.
            configManager.ConfigurationRenamed += (object sender,
                ConfigurationRenamedEventArgs args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfigLazy.Value.RenameSheathingConfig(args.ConfigurationId,
                        args.ConfigurationName);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfigLazy.Value.RenamePanelingConfig(args.ConfigurationId,
                        args.ConfigurationName);
                }
            };

            // Removes the configuration's entry from the link info by GUID, loading the link info
            // first if needed.
            configManager.ConfigurationDeleted += (object sender,
                ConfigurationDeletedEventArgs args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfigLazy.Value.DeleteSheathingConfig(args.ConfigurationId);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfigLazy.Value.DeletePanelingConfig(args.ConfigurationId);
                }
            };

            // set the available layers on connection tabs
            hostLinkSettings.FamilyTypeLayersSettings.LayerSelected += (sender, args) =>
            {
                // Only selections from the sheathing/paneling column or from a row may change the
                // selected configuration; other sources are ignored.
                if (args.SelectionSource != LayerSelectionSource.SheathingPaneling &&
                    args.SelectionSource != LayerSelectionSource.Row)
                {
                    return;
                }

                // The sheathing window reacts only to sheathing layer types, the paneling window
                // only to the eight layer types listed below.
                if (isSheathingConfig && !FrameLayerTypeUtils.IsSheathing(args.LayerType))
                {
                    return;
                }

                if (isPanelingConfig && args.LayerType != FrameLayerType.Frame &&
                    args.LayerType != FrameLayerType.Nailer &&
                    args.LayerType != FrameLayerType.Siding &&
                    args.LayerType != FrameLayerType.WoodLog &&
                    args.LayerType != FrameLayerType.Batting &&
                    args.LayerType != FrameLayerType.SecondaryFrame &&
                    args.LayerType != FrameLayerType.VerticalSiding &&
                    args.LayerType != FrameLayerType.Paneling)
                {
                    return;
                }

                // The match is by configuration name, not GUID; the first item in the combo with
                // that name is selected, which switches the configuration being edited.
                var configToSelect = configManager.cbConfigs.Items
                    .OfType<T>().FirstOrDefault(x => x.ConfigurationName == args.SheathingPanelingConfigName);

                if (configToSelect == null)
                {
                    // there is no such config defined
                    return;
                }

                configManager.cbConfigs.SelectedItem = configToSelect;
            };
        }

        /// <summary>
        /// Edits one configuration for an existing part layer, using the caller's repository and a
        /// single-configuration manager, with OK and Cancel buttons. Visibility settings built from
        /// partLayerMetadata let the HideUnusedTabs property decide which tabs the layer does not
        /// use.
        /// </summary>
        public static bool? ShowFormForModification<T>(
            UIApplication uiApp,
            GenericRepository<T> repository,
            PartLayerMetadata partLayerMetadata
            )
            where T : class, GarveDex.Repository.Configuration.IXmlConfiguration,
            GarveDex.Repository.Configuration.IXmlConfigurationWithPersistance<T>, new()
        {
            var shower = InitializeConfigurationWindow(uiApp, repository, isModification: true);
            if (shower == null)
            {
                return null;
            }

            shower.Form.UseOkWithCancel();

            // Both branches bind the checkbox to the same HideUnusedTabs property on the effective
            // view model.
            string pathBinding = null;
            if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm
                is SheathingConfigurationVM sheathingConfigutationVm)
            {
                pathBinding = "HideUnusedTabs";
                sheathingConfigutationVm.Visibility
                    = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);
            }
            else if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm
                is PartConfigurationVM partConfigurationVm)
            {
                pathBinding = "HideUnusedTabs";
                partConfigurationVm.Visibility =
                    new PartConfigurationVM.VisibilitySettings(partLayerMetadata);
            }

            var curConfigVM = shower.ConfigManager.GetCurentConfigVM();

            var hideUnusedTabsCheckbox = new System.Windows.Controls.CheckBox
            {
                Content = Localization.GetString(HideUnusedTabsLabelKey),
            };
            // Checking and unchecking both refresh the tree and then move to the first tab with a
            // visible node, so the active tab moves off any tab that was just hidden.
            hideUnusedTabsCheckbox.Checked += (sender, args) =>
            {
                shower.Form.Refresh();
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };
            hideUnusedTabsCheckbox.Unchecked += (sender, args) =>
            {
                shower.Form.Refresh();
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };

            // CheckBox.IsChecked binds two-way by default, so toggling the box writes
            // HideUnusedTabs on the view model.
            var binding = new Binding(pathBinding)
            {
                Source = curConfigVM.EffectiveConfigurationVm,
            };
            hideUnusedTabsCheckbox.SetBinding(
                System.Windows.Controls.CheckBox.IsCheckedProperty, binding);

            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hideUnusedTabsCheckbox);

            var configManager = shower.ConfigManager
                as SinglePartOrSheathingConfigurationVmConfigManager<T>;

            // When another configuration becomes current, it gets fresh visibility settings from
            // the same metadata and the checkbox is rebound to it; without this the checkbox would
            // keep driving the previous view model.
            configManager.ConfigurationChanged += (object sender,
                ConfigurationChangedEventArgs<T> args) =>
            {
                if (args.ConfigVm is SheathingConfigurationVM sheathingConfigutationVm)
                {
                    sheathingConfigutationVm.Visibility
                        = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);

                    var binding = new Binding(pathBinding)
                    {
                        Source = sheathingConfigutationVm,
                    };
                    hideUnusedTabsCheckbox.SetBinding(System.Windows.Controls.CheckBox.IsCheckedProperty, binding);
                }
                else if (args.ConfigVm is PartConfigurationVM partConfigurationVm)
                {
                    partConfigurationVm.Visibility
                        = new PartConfigurationVM.VisibilitySettings(partLayerMetadata);

                    var binding = new Binding(pathBinding)
                    {
                        Source = partConfigurationVm,
                    };
                    hideUnusedTabsCheckbox.SetBinding(System.Windows.Controls.CheckBox.IsCheckedProperty, binding);
                }
            };

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Edits one configuration for an opening. Returns false without opening anything when the
        /// metadata is not ModifyOpeningPartLayerMetadata, and null when the window is already
        /// open.
        /// </summary>
        public static bool? ShowFormForOpeningsModification<T>(
            UIApplication uiApp,
            GenericRepository<T> repository,
            PartLayerMetadata partLayerMetadata
            )
            where T : class, GarveDex.Repository.Configuration.IXmlConfiguration,
            GarveDex.Repository.Configuration.IXmlConfigurationWithPersistance<T>, new()
        {
            if (!(partLayerMetadata
                is ModifyOpeningPartLayerMetadata modifyOpeningPartLayerMetadata))
            {
                return false;
            }

            var shower = InitializeConfigurationWindow(uiApp, repository, isModification: true);
            if (shower == null)
            {
                return null;
            }

            shower.Form.UseOkWithCancel();

            // The opening metadata is applied to the current view model now and again to each
            // configuration that becomes current later.
            if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm
                is SheathingConfigurationVM sheathingConfigutationVm)
            {
                sheathingConfigutationVm
                    .UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
            }
            else if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm
                is PartConfigurationVM partConfigurationVm)
            {
                partConfigurationVm
                    .UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
            }

            var configManager = shower.ConfigManager
                as SinglePartOrSheathingConfigurationVmConfigManager<T>;

            configManager.ConfigurationChanged += (object sender,
                ConfigurationChangedEventArgs<T> args) =>
            {
                if (args.ConfigVm is SheathingConfigurationVM sheathingConfigutationVm)
                {
                    sheathingConfigutationVm
                        .UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
                }
                else if (args.ConfigVm is PartConfigurationVM partConfigurationVm)
                {
                    partConfigurationVm
                        .UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
                }

                // After the opening update the visible nodes can differ, so the active tab is
                // chosen again.
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };

            // In this mode the btSaveA button and the more-options menu are collapsed, leaving OK
            // and Cancel from UseOkWithCancel.
            shower.Form.btSaveA.Visibility = Visibility.Collapsed;
            shower.Form.MoreOptionsMenu.Visibility = Visibility.Collapsed;

            // Selects a tab with a visible node before the first display, as the opening update
            // may have hidden the default one.
            shower.Form.SetActiveTabWithFirstVisibleNode();

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Creates and configures the window shared by all entry points and returns null when it is
        /// already open. If T is neither view-model type, the GUID, title key and settings file
        /// stay null.
        /// </summary>
        private static TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> InitializeConfigurationWindow<T>(
            UIApplication uiApp,
            GenericRepository<T> repository,
            bool isModification
            )
            where T : class, GarveDex.Repository.Configuration.IXmlConfiguration,
            GarveDex.Repository.Configuration.IXmlConfigurationWithPersistance<T>, new()
        {
            string guid = null;
            string titleMessageKey = null;
            string settingsFilename = null;

            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                guid = SheathingConfigWindowGuid;
                titleMessageKey = SheathingConfigWindowTitleMessageKey;
                settingsFilename = SheathingConfigWindowSettingsFilename;
            }
            else if (typeof(T) == typeof(PartConfigurationVM))
            {
                guid = PartConfigWindowGuid;
                titleMessageKey = PartConfigWindowTitleMessageKey;
                settingsFilename = PartConfigWindowSettingsFilename;
            }

            var shower = new TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>>(
                guid,
                !isModification);

            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                // The helper style and video popup are only set up for the sheathing window, when
                // the host type is None, RoofFrame or FloorFrame, WPT is 0 and the framing tool is
                // supported. This runs before the WasAlreadyOpened check, on the new shower's
                // Form.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.None ||
                    GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame ||
                    GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                {
                    if (GLOBAL_STATE.WPT == 0 && HelpWindowBase.IsFramingToolSupported())
                    {
                        var style = shower.Form.FindResource("MainWindowHelperStyle");
                        shower.Form.Style = style as Style;

                        if (GarveDex.CommonControls.UI.PopupVideo.VideoPopupControlHelpers.ShouldShowPopup(GLOBAL_STATE.VersionMinor))
                        {
                            // The popup starts on Loaded because the HelpButton belongs to the
                            // window template and can only be found after the template is applied;
                            // if it is not found, no popup starts.
                            shower.Form.Loaded += (s, e) =>
                            {
                                var helpButton = shower.Form.Template.FindName("HelpButton", shower.Form) as System.Windows.Controls.Button;
                                if (helpButton != null)
                                {
                                    GarveDex.CommonControls.UI.PopupVideo.VideoPopupControl.StartPopupWindow(helpButton, GLOBAL_STATE.VersionMinor, "InitialPopup");
                                }
                            };
                        }
                    }
                }
            }

            // The caller gets null and returns it without showing anything.
            if (shower.WasAlreadyOpened)
            {
                return null;
            }

            // Repositories
            if (isModification)
            {
                // Modification edits use the caller's repository with a single-configuration
                // manager, which ShowFormForModification and ShowFormForOpeningsModification later
                // cast to; general editing always uses the shared repository.
                shower.ConfigManager = new SinglePartOrSheathingConfigurationVmConfigManager<T>(
                    shower.Form,
                    uiApp.ActiveUIDocument.Document,
                    repository);
            }
            else
            {
                repository = PartOrSheathingConfigurationVmRepository<T>.GetRepository();
                shower.ConfigManager = new PartOrSheathingConfigurationVmConfigManager<T>(
                    shower.Form,
                    uiApp.ActiveUIDocument.Document,
                    repository);
            }

            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);

            // hack to fix styling problem (in part connection tab) with animated sliders: set
            // the style of the tab control with animated sliders only on selected tabs for part
            // connection vms

            var defaultTabControlStyle = shower.Form.tc.Style;
            // The default style is captured before any selection handler runs so it can be
            // restored when a non-connection node is selected.
            var connectionTabControlStyle
                = shower.Form.FindResource("TabControlMainStyle") as Style;

            shower.Form.listBox.SelectionChanged += (sender, args) =>
            {
                InitializeConnectionTab(args, shower.Form, defaultTabControlStyle, connectionTabControlStyle);
            };

            // Bindings
            var curConfigVM = shower.ConfigManager.GetCurentConfigVM();
            // Binds the window to the manager's current configuration, which the modification
            // modes read back after this returns.
            shower.Form.BindCurrentConfig(curConfigVM);

            // Default size, set before the window settings are bound to their file with size and
            // location saving on.
            shower.Form.Width = 1310;
            shower.Form.Height = 700;
            shower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
            shower.Form.Title = $"{ConfigAppDomain.GetComponentDisplayName()}. " +
                Localization.GetString(titleMessageKey);
            shower.Form.DocHolder = new DocumentContainer(uiApp, false, true);

            shower.Form.Loaded += (sender, args) =>
            {
                if (sender is TreeConfigMainWindow window)
                {
                    // The list column's minimum becomes its first rendered width plus 20, e.g. 250
                    // gives 270, so it cannot be shrunk below that.
                    window.listBoxColumn.MinWidth = window.listBoxColumn.ActualWidth + 20;
                }
            };

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                shower.Form, settingsFilename, saveSizeAndLocation: true, saveStateOnClose: true);

            Ga4TrackerHelper.AttachGATrakcingToWindow(shower.Form, false);

            return shower;
        }

        /// <summary>
        /// Switches the tab control to the connection style only while an LConnection, VConnection
        /// or TConnection node is selected, and back to the default for any other node. The
        /// OriginalSource check matters because SelectionChanged bubbles, so selection changes in
        /// controls inside the tabs also reach this handler and must leave the style alone.
        /// </summary>
        private static void InitializeConnectionTab(
            SelectionChangedEventArgs e,
            TreeConfigMainWindow window,
            Style defaultTabControlStyle,
            Style connectionTabControlStyle)
        {
            if (e.OriginalSource is System.Windows.Controls.ListBox listBox)
            {
                if (listBox.SelectedItem is TreeViewNodeProvider treeViewNodeProvider)
                {
                    var tag = treeViewNodeProvider.TAG;
                    if (tag is "LConnection" or "VConnection" or "TConnection")
                    {
                        window.tc.Style = connectionTabControlStyle;
                        return;
                    }
                    window.tc.Style = defaultTabControlStyle;
                }
            }
        }
    }
}
