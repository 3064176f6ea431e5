using System;
using System.Collections.Generic;
using System.Windows;
using GarveDex.Wpf.Extensions.Enums;

namespace GarveDex.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of the view models of windows: the view calls ViewLoaded once it is loaded, asks CanClose before it closes,
    /// and closes itself when the view model raises Close.
    /// </summary>
    public class ViewModelBase : BindableBase, IDisposable
    {
        public event Action<bool> Close;

        public virtual void ViewLoaded()
        {
        }

        public virtual bool CanClose(object parameter) => true;

        public void CloseView(bool result = true)
        {
            Close?.Invoke(result);
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A view model whose view reports its input errors (_uiErrors) and shows whether it is busy (UiStatus).
    /// </summary>
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        protected readonly List<string> _uiErrors = new List<string>();

        private UiState _uiStatus;

        private object _parentUIWindow;

        public UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }

        /// <summary>
        /// The window that shows the view model, hidden while the user picks in the model.
        /// </summary>
        public Window ParentUIWindow
        {
            get => (Window)_parentUIWindow;
            set => _parentUIWindow = value;
        }
    }
}
