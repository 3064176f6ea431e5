using GarveDex.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsWithCombobox.xaml.
    /// </summary>
    public partial class MultiSelectItemsWithCombobox : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectItemsWithCombobox"/> class.
        /// </summary>
        public MultiSelectItemsWithCombobox()
        {
            this.InitializeComponent();
        }
    }
}
