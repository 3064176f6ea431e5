using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Wpf.Extensions.WraperBase
{
    /// <summary>
    /// A bindable view of a model: a wrapper property read and set through GetValue and SetValue reads and sets the
    /// model's property of the same name; the value it held before its first change is kept, so that
    /// "NameOriginalValue" and "NameIsChanged" properties tell the view what the user changed.
    /// </summary>
    public class ModelWrapper<T> : BindableBase
    {
        private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();

        public ModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }

        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            var currentValue = GetValue<TValue>(propertyName);
            if (Equals(currentValue, value))
            {
                return;
            }
            if (!_originalValues.ContainsKey(propertyName))
            {
                _originalValues.Add(propertyName, currentValue);
            }
            else if (Equals(_originalValues[propertyName], value))
            {
                _originalValues.Remove(propertyName);
            }
            typeof(T).GetProperty(propertyName).SetValue(Model, value);
            OnPropertyChanged(propertyName);
            OnPropertyChanged(propertyName + "OriginalValue");
            OnPropertyChanged(propertyName + "IsChanged");
        }

        /// <summary>
        /// The value before the user changed it, read by a property named "NameOriginalValue".
        /// </summary>
        protected TValue GetOriginalValue<TValue>([CallerMemberName] string propertyName = null)
        {
            var name = propertyName.Substring(0, propertyName.Length - "OriginalValue".Length);
            return _originalValues.TryGetValue(name, out var value) ? (TValue)value : GetValue<TValue>(name);
        }

        /// <summary>
        /// Whether the value differs from the one before the user changed it, read by a property named "NameIsChanged".
        /// </summary>
        protected bool GetIsChanged([CallerMemberName] string propertyName = null)
        {
            return _originalValues.ContainsKey(propertyName.Substring(0, propertyName.Length - "IsChanged".Length));
        }
    }
}
