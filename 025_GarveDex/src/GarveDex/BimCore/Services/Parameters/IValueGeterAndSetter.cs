using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.Parameters
{
    /// <summary>
    /// Reads and writes a value of an element through the parameter that ParameterProvider finds on it.
    /// </summary>
    public interface IValueGeterAndSetter<TElement, TParameter, TValue>
    {
        IValueProvider<TElement, TParameter> ParameterProvider { get; }

        TValue GetValue(TElement element);

        bool SetValue(TElement element, TValue value);
    }
}
