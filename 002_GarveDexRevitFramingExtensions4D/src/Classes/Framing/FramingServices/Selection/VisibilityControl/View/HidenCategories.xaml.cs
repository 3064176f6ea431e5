/*
 * Code-behind for the hidden-categories panel; the constructor only loads the control's XAML
 * markup.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.VisibilityControl.View
{
    using System.Windows.Controls;

    public partial class HidenCategories : UserControl
    {
        public HidenCategories()
        {
            InitializeComponent();
        }
    }
}
