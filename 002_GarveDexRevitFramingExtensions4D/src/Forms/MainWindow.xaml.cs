using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Utilities.WebUtils;
using Localization = Ac.Mui.Localization;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Forms.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The framing configuration window: the configurations of the kind that <see cref="WindowType"/> names (framing,
    /// opening, shop drawing, or the settings of one frame), their tree of tabs, and OK, Apply and Cancel. The apply
    /// managers (Classes/Framing/FramingServices/ApplyConfig) and the configuration managers hook its buttons.
    /// </summary>
    public partial class MainWindow
    {
        private readonly FrameHostType _frameHostType;

        public MainWindowType WindowType { get; }

        public string HelpURl { get; set; }

        public Document ProjectDocument { get; set; }

        /// <summary>The opening configuration's framing configuration, type and bearing (an opening window's).</summary>
        public FrameConfigurationData OpeningConfData { get; set; }

        /// <summary>Told when the framing configuration shown changed (the missing types validator listens).</summary>
        public Action<FrameConfigurationInfo> ConfigurationChanged { get; set; }

        /// <summary>Told when the opening configuration shown changed.</summary>
        public Action<IXmlConfigurationBase, FrameConfigurationData> OpenningConfigurationChanged { get; set; }

        /// <summary>The framing configuration chosen in the configurations box (a framing window's).</summary>
        public FrameConfigurationInfo CurrentConfiguration => cbConfigsA.SelectedItem as FrameConfigurationInfo;

        /// <summary>The marks of the chosen configuration type.</summary>
        public MarkConfig MarkConf { get; set; }

        /// <summary>The window's bindings read the chosen configuration (its validity among them).</summary>
        public void BindConfigurationToView(FrameConfigurationInfo configuration) => DataContext = configuration;

        /// <summary>The configurations label turns red while the configuration names types the project lacks.</summary>
        public void ShowWariningLabelIfConfigHasInvalidTypes(FrameConfigurationInfo configuration)
            => labelConfiguration.Foreground = configuration?.IsValid == false ? Brushes.Red : SystemColors.ControlTextBrush;

        public ImageSource ImageTypePreview
        {
            get => imageTypePreview.Source;
            set => imageTypePreview.Source = value;
        }

        public MainWindow(FrameHostType frameHostType, MainWindowType windowType)
        {
            _frameHostType = frameHostType;
            WindowType = windowType;
            InitializeComponent();
            buttonOk.Content = Localization.GetString("buttonOK");
            buttonApply.Content = Localization.GetString("buttonApply");
            buttonCancel.Content = Localization.GetString("buttonCancel");
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, args) => HttpLinkLauncher.OpenLink(HelpURl)));
        }

        /// <summary>The opening configuration chosen in the configurations box (an opening window's).</summary>
        public FrameInfoOpeningConfig GetCurrentOpeningConfiguration()
        {
            return cbConfigsA.SelectedItem as FrameInfoOpeningConfig;
        }

        /// <summary>The configuration of joined openings chosen in the configurations box.</summary>
        public JoinedOpeningConfig GetCurrentJoinedOpeningConfiguration()
        {
            return cbConfigsA.SelectedItem as JoinedOpeningConfig;
        }

        /// <summary>
        /// The title, then the configuration that the frame was framed with or the configuration given, where one is.
        /// </summary>
        public void SetTitle(string title, Document doc = null, TotalFrame frame = null, IXmlConfigurationBase configuration = null)
        {
            Title = string.Join(" - ", new[] { title, frame?.CommonWallFrameInfo?.InitialConfigurationName, configuration?.ConfigurationName }
                .Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// OK becomes Save and close: it saves the configuration as the Save button does, then closes the window.
        /// </summary>
        public void SetSaveAndCloseNoOk()
        {
            buttonOk.Content = Localization.GetString("buttonSave");
            buttonOk.Click += (sender, args) =>
            {
                btSaveA.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                Close();
            };
        }

        public void HideTreeView()
        {
            listBox.Visibility = Visibility.Collapsed;
            listBoxColumn.Width = new GridLength(0);
        }

        public void HideMaterialClass()
        {
            cbMaterialType.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the assembly views of the configuration chosen in the configurations box (a shop drawing
        /// configuration) in the tab; false where none is chosen.
        /// </summary>
        public bool PreviewAssemblyConfig()
        {
            ConfigManager?.RefreshAssemblyViews();
            return cbConfigsA.SelectedItem != null;
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private BeamTypesCahce _beamCache;
        private BeamTypesCahce _globalDetails;

        /// <summary>The configuration dialog that the tree and tabs show.</summary>
        public DefaultFrameInfoWPF WPF { get; private set; }

        /// <summary>The configurations box of a framing configuration window.</summary>
        public MultiConfigController _ConfigController;

        public IMultiConfigController ConfigController => _ConfigController;

        /// <summary>Set when the missing types report closed the window before it was shown.</summary>
        public bool FromWasClosedByMissingTypesReport { get; set; }

        /// <summary>The framing configurations of the repository, the one chosen shown; OK saves it and closes.</summary>
        public void InitFramingConfigurationWindow(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            ProjectDocument = doc;
            _beamCache = beamCache;
            _globalDetails = globalDetails;
            _ConfigController = new MultiConfigController(this, doc);
            ReloadConfigurationInUI();
            buttonOk.Click += (sender, args) =>
            {
                OnOKSaveResults();
                Close();
            };
        }

        /// <summary>Builds the dialog for the configuration chosen and shows it.</summary>
        public void ReloadConfigurationInUI()
        {
            var configuration = CurrentConfiguration;
            if (configuration == null)
                return;
            ShowDialogTabs(new DefaultFrameInfoWPF(configuration, ProjectDocument, _beamCache, _globalDetails, this, _frameHostType,
                configuration.DefaultCommonFramingSettings.ConfigType, null) { FormMultiConfigController = _ConfigController });
            _ConfigController.SetConfigurationControls();
            BindConfigurationToView(configuration);
            ShowWariningLabelIfConfigHasInvalidTypes(configuration);
            ConfigurationChanged?.Invoke(configuration);
        }

        /// <summary>A framing configuration is saved; a frame's, a join's settings are taken into the frame.</summary>
        public void OnOKSaveResults()
        {
            if (WindowType == MainWindowType.Framing)
                WPF?.PersistConfig(ProjectDocument);
            else
                WPF?.UpdateTotalFrameModel(ProjectDocument);
        }

        /// <summary>
        /// The settings of a frame; OK takes the edits into the frame and closes, before the apply manager's OK
        /// updates the frames.
        /// </summary>
        public void Init(TotalFrame frame, Document doc, FramingMode mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(frame, doc, mode, beamCache, this, _frameHostType));
            buttonOk.Click += (sender, args) =>
            {
                OnOKSaveResults();
                Close();
            };
        }

        /// <summary>The settings of the joins of frames.</summary>
        public void Init(List<EndOrTSegment> endOrTSegments, TotalFrame frame, Document doc, FramingMode mode)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(endOrTSegments, frame, doc, mode, this, _frameHostType));
        }

        /// <summary>The settings of a T join of a frame.</summary>
        public void Init(TJoinInfo tJoin, TotalFrame frame, Document doc, FramingMode mode, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(tJoin, frame, doc, mode, this, beamCache, _frameHostType));
        }

        /// <summary>The settings of a join at an end of a frame.</summary>
        public void Init(EndFrameSegment endSegment, TotalFrame frame, Document doc, FramingMode mode, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(endSegment, frame, doc, mode, this, beamCache, _frameHostType));
        }

        /// <summary>The tree shows the dialog's nodes; the tabs, the node chosen.</summary>
        private void ShowDialogTabs(DefaultFrameInfoWPF wpf)
        {
            WPF = wpf;
            listBox.DisplayMemberPath = nameof(NameIRuleParameterProviderExtended.Name);
            listBox.SelectionChanged -= ListBoxOnSelectionChanged;
            listBox.SelectionChanged += ListBoxOnSelectionChanged;
            listBox.ItemsSource = wpf.TreeTabs;
            listBox.SelectedIndex = 0;
        }

        private void ListBoxOnSelectionChanged(object sender, RoutedEventArgs e)
        {
            tc.ItemsSource = (listBox.SelectedItem as NameIRuleParameterProviderExtended)?.RuleParamProvider;
            tc.SelectedIndex = 0;
        }

        /// <summary>The shop drawing configurations that the window shows (a shop drawing window's).</summary>
        public ConfigManagerWithCommands ConfigManager { get; private set; }

        public AssemblyViewConfigVisibility Settings { get; private set; }

        /// <summary>
        /// Shows the shop drawing configurations of the document in the configurations box, the one named chosen, and
        /// the chosen one's assembly views in the tab; the box's buttons save, duplicate, rename and delete them.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility settings, Document doc, string currentConfigurationName)
        {
            Settings = settings;
            ConfigManager = new ConfigManagerWithCommands(this, doc, currentConfigurationName) { ShowDimensionigWindow = settings.ShowDimensionigWindow };
            HideTreeView();
            btSaveA.Content = Localization.GetString("buttonSave");
            DeleteMenuItem.Content = Localization.GetString("buttonDelete");
            // the assembly views tab is a view of its own, not a tree tab that tc's templates show
            tc.ClearValue(ItemsControl.ItemContainerStyleProperty);
            tc.ClearValue(TabControl.ContentTemplateProperty);
            tc.Items.Add(new TabItem { Header = "Assembly views", DataContext = ConfigManager, Content = new SmartAssemblies.AssemblyViewsConfigView() });
            ConfigManager.RefreshAssemblyViews();
        }

        /// <summary>
        /// Shows the document's shop drawing configurations (its default one chosen) until the window is closed;
        /// <paramref name="showSTagsWindow"/> edits the smart tags of a configuration.
        /// </summary>
        public static void ShowShopDrawingsForm(Document doc, Action showSTagsWindow)
        {
            var form = new FramingWorkshopConfigShower(doc).InitWorkshopDrawingForm(null, false);
            form.ConfigManager.SetShowSTagsAction(showSTagsWindow);
            form.ConfigManager.OnPropertyChanged(nameof(ConfigManagerWithCommands.EditTaggingVisibility));
            form.ShowDialog();
        }

        /// <summary>The settings of an opening of a frame.</summary>
        public void Init(FrameInfoOpeningConfig openingConfig, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(openingConfig.OpeningType, frame.CommonWallFrameInfo.Filter,
                frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame.GetDefaultFrameInfo(), openingConfig,
                doc, beamCache, this, _frameHostType, frame.GetConfigurationType(), openingConfig.MeterialType));
        }

        /// <summary>The settings of an additional horizontal element of a frame.</summary>
        public void Init(AdditionalElementCreateData additionalElement, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(additionalElement, frame, doc, FramingMode.ModifyHorizontal, this, beamCache,
                _frameHostType, FormShowReason.ModifyInstanceConfiguration));
        }

        private FrameHostTypesMegaConfig _frameHostTypesConfig;

        /// <summary>The host types of the window's document with their layers' links (read when first asked for).</summary>
        public FrameHostTypesMegaConfig FrameHostTypesConfig => _frameHostTypesConfig ?? (_frameHostTypesConfig = FrameHostTypesMegaConfig.GetAllLinkInfo(ProjectDocument));

        /// <summary>The settings of a split of studs, in one tab of the caption given.</summary>
        public void Init(Classes.Split.StudSplit.StudSplitSettings settings, TotalFrame frame, Document doc, string tabCaption)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(settings, frame, doc, FramingMode.Modify, this, _frameHostType,
                FormShowReason.ModifyInstanceConfiguration, tabCaption, out _));
        }

        /// <summary>The settings of a brace placed on a frame.</summary>
        public void Init(Classes.Framing.Bracing.BracingInfo bracing, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(bracing, frame, doc, FramingMode.ModifyBracing, this, beamCache, _frameHostType));
        }

        /// <summary>The settings of a brace group of a frame.</summary>
        public void Init(Classes.Framing.Bracing.BraceGroups.BraceGroup braceGroup, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(braceGroup, frame, doc, FramingMode.ModifyBraceGroup, this, beamCache, _frameHostType,
                FormShowReason.ModifyInstanceConfiguration));
        }

        /// <summary>
        /// A window of the settings of a part of a frame, which <paramref name="init"/> shows, under the title; OK takes
        /// them in and runs <paramref name="onOk"/>. Succeeded where OK closed it.
        /// </summary>
        public static Autodesk.Revit.UI.Result ShowToModify(Document doc, TotalFrame frame, string title, Action<MainWindow, BeamTypesCahce> init, Action onOk)
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            init(window, GLOBAL_SETTINGS.GlobalBeamsCache);
            window.SetTitle(title, doc, frame);
            var result = Autodesk.Revit.UI.Result.Cancelled;
            window.buttonOk.Click += (sender, args) =>
            {
                window.OnOKSaveResults();
                onOk();
                result = Autodesk.Revit.UI.Result.Succeeded;
                window.Close();
            };
            window.ShowDialog();
            return result;
        }

        /// <summary>The settings of a vertical element (an additional or support stud) to be added to a frame.</summary>
        public void Init(AdditionalVerticalInfo additionalElement, TotalFrame frame, Document doc, BeamTypesCahce beamCache, AdditionalElementType elementType)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(additionalElement, frame, doc, FramingMode.ModifyVertical, this, beamCache, _frameHostType, false, elementType));
        }

        /// <summary>The block of a vertical block to be added to a frame; the tab's view model holds the block the user edits.</summary>
        public AdditionalVerticalBlockVm Init(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, BeamTypesCahce beamCache, string tabCaption)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(settings, frame, doc, FramingMode.ModifyVertical, this, beamCache, _frameHostType,
                GLOBAL_STATE.GetCurrentStructuralMaterialType(), tabCaption, out var settingsVm));
            return settingsVm;
        }

        /// <summary>
        /// The frame details configurations in the configurations box, the one chosen in the details tabs of the
        /// dialog; OK writes the tabs back to it and saves it by <paramref name="save"/>, then closes.
        /// </summary>
        public void InitDetailsConfigurationWindow(Document doc, BeamTypesCahce globalDetails, List<Classes.DataClasses.Details.FrameDetailsConfiguration> configurations,
            Action<Classes.DataClasses.Details.FrameDetailsConfiguration> save)
        {
            ProjectDocument = doc;
            cbConfigsA.ItemsSource = configurations;
            cbConfigsA.DisplayMemberPath = nameof(IXmlConfigurationBase.ConfigurationName);
            cbConfigsA.SelectionChanged += (sender, args) =>
            {
                if (cbConfigsA.SelectedItem is Classes.DataClasses.Details.FrameDetailsConfiguration configuration)
                    ShowDialogTabs(new DefaultFrameInfoWPF(configuration, doc, globalDetails, this, _frameHostType, Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, null,
                        GLOBAL_STATE.GetCurrentStructuralMaterialType()));
            };
            cbConfigsA.SelectedIndex = 0;
            buttonOk.Click += (sender, args) =>
            {
                WPF?.UpdateDetails(doc);
                if (WPF?.DetailsConfiguration != null)
                    save(WPF.DetailsConfiguration);
                Close();
            };
        }

        /// <summary>
        /// The opening configurations of the framing configuration that <paramref name="confData"/> names, of its
        /// opening type, in the configurations box, the one named <paramref name="openingName"/> chosen and shown in the
        /// opening tab (with the types filter and formulas setting of the framing configuration given); Save writes the
        /// one shown into the framing configuration's folder.
        /// </summary>
        public void Init(FrameConfigurationData confData, FrameConfigurationInfo frameConfigInfoPreload, Document doc, BeamTypesCahce beamCache,
            string openingName, Autodesk.Revit.DB.Structure.StructuralMaterialType mt, FrameHostTypesMegaConfig allInfo)
        {
            InitOpeningConfigurations(confData, doc, allInfo, openingName,
                CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, mt, beamCache, null, false)
                    .Where(x => x.OpeningType == confData.OpeningType).ToList<IXmlConfigurationBase>(),
                config => new DefaultFrameInfoWPF(confData.OpeningType, frameConfigInfoPreload?.DefaultWallFrame?.Filter,
                    frameConfigInfoPreload?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements ?? false,
                    frameConfigInfoPreload ?? new DefaultFrameInfo(), (FrameInfoOpeningConfig)config, doc, beamCache, this, _frameHostType, confData.CT, mt),
                config => ((FrameInfoOpeningConfig)config).Persist(confData));
        }

        /// <summary>
        /// As <see cref="Init(FrameConfigurationData, FrameConfigurationInfo, Document, BeamTypesCahce, string, Autodesk.Revit.DB.Structure.StructuralMaterialType, FrameHostTypesMegaConfig)"/>,
        /// for the configurations of joined openings of the join type that <paramref name="confData"/> names.
        /// </summary>
        public void InitWindowWindowJoin(FrameConfigurationData confData, Document doc, BeamTypesCahce beamCache, string openingName,
            Autodesk.Revit.DB.Structure.StructuralMaterialType mt, BindOpeningConfigToViewHellper helper, FrameHostTypesMegaConfig allInfo)
        {
            InitOpeningConfigurations(confData, doc, allInfo, openingName,
                Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, mt, beamCache).ToList<IXmlConfigurationBase>(),
                config => helper.Bind((JoinedOpeningConfig)config, doc, beamCache, confData.CT, mt),
                config => GarveDex.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(config,
                    System.IO.Path.Combine(JoinedOpeningConfig.GetPath(confData, true), config.ConfigurationName + ".xml")));
        }

        private void InitOpeningConfigurations(FrameConfigurationData confData, Document doc, FrameHostTypesMegaConfig allInfo, string openingName,
            List<IXmlConfigurationBase> configurations, Func<IXmlConfigurationBase, DefaultFrameInfoWPF> view, Action<IXmlConfigurationBase> save)
        {
            ProjectDocument = doc;
            OpeningConfData = confData;
            _frameHostTypesConfig = allInfo;
            cbConfigsA.ItemsSource = configurations;
            cbConfigsA.DisplayMemberPath = nameof(IXmlConfigurationBase.ConfigurationName);
            cbConfigsA.SelectionChanged += (sender, args) =>
            {
                if (cbConfigsA.SelectedItem is IXmlConfigurationBase configuration)
                {
                    ShowDialogTabs(view(configuration));
                    OpenningConfigurationChanged?.Invoke(configuration, confData);
                }
            };
            cbConfigsA.SelectedItem = configurations.FirstOrDefault(x => x.ConfigurationName == openingName) ?? configurations.FirstOrDefault();
            btSaveA.Visibility = Visibility.Visible;
            btSaveA.Click += (sender, args) =>
            {
                if (cbConfigsA.SelectedItem is IXmlConfigurationBase configuration)
                {
                    WPF?.PersistDefaultSettingsOpening(doc);
                    save(configuration);
                }
            };
        }
    }
}
