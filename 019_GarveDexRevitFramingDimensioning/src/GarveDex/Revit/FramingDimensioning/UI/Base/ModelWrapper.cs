using System.Runtime.CompilerServices;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingDimensioning.UI.Base
{
    /// <summary>
    /// A bindable view of a settings model: a property of the wrapper set through SetValue sets the model's property
    /// of the same name and tells the view.
    /// </summary>
    public class ModelWrapper<T> : BindableBase
    {
        public ModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }

        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            typeof(T).GetProperty(propertyName).SetValue(Model, value);
            OnPropertyChanged(propertyName);
        }
    }
}
