/*
 * User control with a button, whose code-behind only loads its XAML content in the constructor.
 */
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsWithButtonControl.xaml
    /// </summary>
    public partial class MultiSelectItemsWithButtonControl : UserControl
    {
        public MultiSelectItemsWithButtonControl()
        {
            InitializeComponent();
        }
    }
}
