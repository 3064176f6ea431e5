using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The window's framing settings: the tree and tabs of the configuration dialog (<see cref="WPF"/>) for a framing
    /// configuration, or for a frame, its joins or one join. OK takes the edits in; a framing configuration is saved.
    /// </summary>
    public partial class MainWindow
    {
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

        /// <summary>The settings of a frame.</summary>
        public void Init(TotalFrame frame, Document doc, FramingMode mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(frame, doc, mode, beamCache, this, _frameHostType));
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
    }
}
