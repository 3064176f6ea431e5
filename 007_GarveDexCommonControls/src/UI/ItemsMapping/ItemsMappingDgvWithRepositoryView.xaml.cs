using System.Windows;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// The window of a mapping: the configurations' bar (shown where showRepository is set), the rows, OK and Cancel.
    /// </summary>
    public partial class ItemsMappingDgvWithRepositoryView : Window
    {
        public ItemsMappingDgvWithRepositoryView(bool showRepository)
        {
            InitializeComponent();
            repositoryView.Visibility = showRepository ? Visibility.Visible : Visibility.Collapsed;
            Loaded += (sender, e) => (DataContext as ViewModelBase)?.ViewLoaded();
        }

        /// <summary>
        /// Closes the window with the result as its dialog result.
        /// </summary>
        public void CloseView(bool result)
        {
            DialogResult = result;
        }
    }
}
