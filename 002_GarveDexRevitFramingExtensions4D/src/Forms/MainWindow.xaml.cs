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

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
