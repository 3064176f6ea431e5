/*
 * Modal WPF window that calls Preloader.Load before building its XAML. On load it optionally moves
 * itself to the mouse and tells a ViewModelBase data context that the view is loaded. CloseView
 * and the Closed handler both unsubscribe CloseView from the view model's Close event.
 */
using System;
using System.Windows;

using GarveDex.Common.UI;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Preload;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.Views
{

	public partial class SortMarkQrBarcodeMainView : Window
	{		
		public SortMarkQrBarcodeMainView(bool setlocationByMouse)
		{
			Preloader.Load();
			_setlocationByMouse = setlocationByMouse;
			this.InitializeComponent();
			this.Loaded += this.OptionsMainView_Loaded;
			Closed += OptionsMainView_Closed;
		}

		private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
		{
			if (_setlocationByMouse)
			{
				this.SetFormLocationByMouse();
			}

			if (this.DataContext is ViewModelBase viewModel)
			{
				viewModel.ViewLoaded();
			}
		}

		public void CloseView(bool dialogResult)
		{
			this.DialogResult = dialogResult;
			if (DataContext is ViewModelBase vm)
			{
				vm.Close -= CloseView;
			}

			// The Closed handler is removed first, so closing here does not run the same
			// unsubscription again.
			this.Closed -= this.OptionsMainView_Closed;
			this.Close();
		}

		private void OptionsMainView_Closed(object sender, EventArgs e)
		{
			if (DataContext is ViewModelBase vm)
			{
				vm.Close -= CloseView;
			}
		}

		private bool _setlocationByMouse;
	}
}
