/*
 * Window driven by the ViewModelBase in its DataContext: ViewLoaded runs once after loading, a
 * close is vetoed while CanClose returns false, and the public CloseView sets the dialog result
 * before closing.
 */
using System.ComponentModel;
using System.Windows;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.BimTreeCore.UI.ParametersSelection
{
    public partial class SelectParametersMainView : Window
    {
        public SelectParametersMainView()
        {
            // Preloading runs before InitializeComponent, so it happens before the window's XAML
            // is loaded.
            Wpf.Preload.Preloader.Load();

            Closing += ViewClosing;
            Loaded += MainView_Loaded;

            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ViewModelBase)DataContext).ViewLoaded();
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            ViewModelBase viewModelBase = (ViewModelBase)DataContext;
            if (!viewModelBase.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            viewModelBase.Close -= CloseView;
            viewModelBase.CloseView(true);
        }

        public void CloseView(bool b)
        {
            DialogResult = b;
            ((ViewModelBase)DataContext).Close -= CloseView;
            Close();
        }

       
    }
}
