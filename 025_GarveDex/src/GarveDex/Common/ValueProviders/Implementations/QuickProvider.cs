using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides the value it was given.
    /// </summary>
    public class QuickProvider<T> : IProvider<T>
    {
        private readonly T _value;

        public QuickProvider(T value)
        {
            _value = value;
        }

        public T Provide() => _value;
    }
}
