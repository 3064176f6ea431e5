using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.Common.Converters
{
    /// <summary>
    /// A converter that leaves the value as it is.
    /// </summary>
    public class EmptyConverter<T> : IValueProvider<T, T>
    {
        public T Provide(T item)
        {
            return item;
        }
    }
}
