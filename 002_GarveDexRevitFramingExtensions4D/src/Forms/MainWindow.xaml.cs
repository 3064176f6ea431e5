using System.Windows;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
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

        public MainWindow(FrameHostType frameHostType, MainWindowType windowType)
        {
            _frameHostType = frameHostType;
            WindowType = windowType;
            InitializeComponent();
            buttonOk.Content = Localization.GetString("buttonOK");
            buttonApply.Content = Localization.GetString("buttonApply");
            buttonCancel.Content = Localization.GetString("buttonCancel");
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
