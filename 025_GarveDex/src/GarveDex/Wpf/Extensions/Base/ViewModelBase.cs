using System;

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

    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
    }
}
