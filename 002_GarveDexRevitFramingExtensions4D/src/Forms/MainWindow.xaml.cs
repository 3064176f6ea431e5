using System;
using System.Linq;
using System.Windows;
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
        /// Shows the configuration chosen in the configurations box (a shop drawing configuration) in the tabs;
        /// false where none is chosen.
        /// </summary>
        public bool PreviewAssemblyConfig()
        {
            tc.DataContext = cbConfigsA.SelectedItem;
            return cbConfigsA.SelectedItem != null;
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
