/*
 * User control whose code-behind only loads its XAML content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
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
