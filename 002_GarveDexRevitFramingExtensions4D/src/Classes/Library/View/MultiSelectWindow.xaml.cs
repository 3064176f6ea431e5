using GarveDex.Wpf.Preload;
using GarveDex.Wpf.Styles;
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    public partial class MultiSelectWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectWindow"/> class.
        /// </summary>
        public MultiSelectWindow()
        {
            Preloader.Load();
            this.InitializeComponent();
        }
    }
}
