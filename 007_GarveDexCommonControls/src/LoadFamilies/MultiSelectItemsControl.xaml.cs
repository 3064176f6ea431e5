/*
 * Code-behind for the catalog list control; it only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.CommonControls.LoadFamilies
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsControl.xaml
    /// </summary>
    public partial class MultiSelectItemsControl : UserControl
    {
        public MultiSelectItemsControl()
        {
            InitializeComponent();
        }
    }
}
