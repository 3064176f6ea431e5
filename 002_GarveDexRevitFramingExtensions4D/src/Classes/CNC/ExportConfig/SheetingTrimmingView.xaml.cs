/*
 * Code-behind for the sheathing trimming WPF control; it only loads the component defined in XAML.
 */
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SheetingTrimmingView : UserControl
    {
        public SheetingTrimmingView()
        {
            InitializeComponent();
        }


        
    }
}
