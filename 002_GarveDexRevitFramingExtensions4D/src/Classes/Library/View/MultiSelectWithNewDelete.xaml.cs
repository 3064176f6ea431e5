using GarveDex.Wpf.Preload;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectWithNewDelete.xaml.
    /// </summary>
    public partial class MultiSelectWithNewDelete : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectWithNewDelete"/> class.
        /// </summary>
        public MultiSelectWithNewDelete()
        {
            this.InitializeComponent();
        }
    }
}
