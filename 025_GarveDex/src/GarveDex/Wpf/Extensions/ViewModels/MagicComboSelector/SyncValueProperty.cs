using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Wpf.Extensions.ViewModels.MagicComboSelector
{
    /// <summary>
    /// One value that several view models hold and bind to, so that a change made through one shows in all.
    /// </summary>
    public class SyncValueProperty<T> : BindableBase
    {
        private T _value;

        public SyncValueProperty(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
    }
}
