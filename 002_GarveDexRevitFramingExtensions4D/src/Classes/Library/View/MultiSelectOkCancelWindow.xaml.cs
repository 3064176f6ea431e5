using GarveDex.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectOkCancelWindow.xaml.
    /// </summary>
    public partial class MultiSelectOkCancelWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectOkCancelWindow"/> class.
        /// </summary>
        public MultiSelectOkCancelWindow()
        {
            this.InitializeComponent();
        }
    }
}
