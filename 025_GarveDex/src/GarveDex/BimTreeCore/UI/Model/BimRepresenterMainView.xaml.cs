/*
 * Hosts a BimRepresenterModel in a window: the model is told once when the window has loaded, its
 * Close event shuts the window with a dialog result, and a user close is cancelled while the
 * model's CanClose returns false.
 */
using System.ComponentModel;
using System.Windows;
using GarveDex.BimTreeCore.Models;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.BimTreeCore.UI.Model
{
    public partial class BimRepresenterMainView : Window
    {
        public BimRepresenterMainView(BimRepresenterModel bimModel)
        {
            DataContext = bimModel;

            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            bimModel.Close += CloseView;

            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((BimRepresenterModel)DataContext).ViewLoaded();
            // Detaching makes ViewLoaded run only on the first Loaded event.
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            ViewModelBaseWithUIValidation viewModelBase = (ViewModelBaseWithUIValidation)DataContext;
            if (!viewModelBase.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            // Detached before CloseView so that a Close raised from it does not call Close again
            // on a window that is already closing.
            viewModelBase.Close -= CloseView;
            viewModelBase.CloseView(true);
        }

        private void CloseView(bool b)
        {
            DialogResult = b;
            ((BimRepresenterModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
