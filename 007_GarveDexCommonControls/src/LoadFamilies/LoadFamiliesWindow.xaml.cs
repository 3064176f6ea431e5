/*
 * Dialog that hosts the catalog lists; its constructor runs Preloader.Load before
 * InitializeComponent, so that call happens before the XAML is parsed.
 */
using System.Windows.Controls;
using GarveDex.Common.UI;
using GarveDex.HelpWindow.ToolTipModlessWindow;
using GarveDex.Wpf.Preload;

namespace GarveDex.CommonControls.LoadFamilies
{
    /// <summary>
    /// Interaction logic for LoadFamiliesWindow.xaml
    /// </summary>
    public partial class LoadFamiliesWindow
    {
        public LoadFamiliesWindow()
        {
            Preloader.Load();
            InitializeComponent();
        }

    }
}
