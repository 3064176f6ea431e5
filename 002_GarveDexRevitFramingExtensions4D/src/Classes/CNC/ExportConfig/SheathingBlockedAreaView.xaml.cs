using GarveDex.Wpf.Extensions.Base;
using System.Windows.Controls;


namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for SheathingBlockedAreaView.xaml
    /// </summary>
    public partial class SheathingBlockedAreaView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SheathingBlockedAreaView()
        {
            InitializeComponent();
        }
    }
}
