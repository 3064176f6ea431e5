/*
 * Code-behind for a dialog window that defers to its ViewModelBase data context. On the first
 * Loaded event it positions itself at the mouse and calls ViewLoaded. Closing is cancelled when
 * the view model's CanClose returns false.
 */
using System.Windows;
using GarveDex.ModalContentPresenter;
using GarveDex.Common.UI;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Preload;

namespace GarveDex.BimTreeCore.UI.TreeOrganizerViews
{
	/// <summary>
	/// ItemsSelectionWindow.xaml interakční logika
	/// </summary>
	public partial class ItemsSelectionWindow
	{
		public ItemsSelectionWindow()
		{
			Preloader.Load();

			Closing += ViewClosing;
			Loaded += MainView_Loaded;

			InitializeComponent();
		}

		private void MainView_Loaded(object sender, RoutedEventArgs e)
		{
			WindowStateSettingsHelper.SetFormLocationByMouse(this);
			((ViewModelBase)DataContext).ViewLoaded();
			// Unsubscribed so ViewLoaded runs only once, even if the window loads again.
			Loaded -= MainView_Loaded;
		}
        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var viewModel = (ViewModelBase)DataContext;

            if (viewModel.CanClose(null) == false)
            {
                e.Cancel = true;
                return;
            }

            // The Close handler is detached first so that CloseView on the view model does not
            // call back into this window.
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }

        public void CloseView(bool b)
		{
			// DialogResult can be set only on a window opened with ShowDialog.
			DialogResult = b;
			((ViewModelBase)DataContext).Close -= CloseView;
			Close();
		}
	}
}
