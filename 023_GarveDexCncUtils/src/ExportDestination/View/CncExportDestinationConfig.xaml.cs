/*
 * Code-behind for a plain WPF window whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.CncUtils.ExportDestination.View
{
    /// <summary>
    /// Interaction logic for CncExportDestinationConfig.xaml
    /// </summary>
    public partial class CncExportDestinationConfig : Window
    {
        public CncExportDestinationConfig()
        {
            InitializeComponent();
        }
    }
}
