/*
 * Dialog window that applies the MainWindowStyle resource after loading its markup and closes with
 * a true result from its button handler.
 */
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiItemSelectModifyUpdateDeleteWindow.xaml
    /// </summary>
    public partial class MultiItemSelectModifyUpdateDeleteWindow
    {
        public MultiItemSelectModifyUpdateDeleteWindow()
        {
            Wpf.Preload.Preloader.Load();

            InitializeComponent();
            // FindResource throws when the key is not found, and a resource of another type leaves
            // Style null.
            Style = FindResource("MainWindowStyle") as Style;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return true; it is only valid on a window
            // opened with ShowDialog.
            DialogResult = true;
            Close();
        }
    }
}
