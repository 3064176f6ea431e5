using System;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides the value that a function returns at each call.
    /// </summary>
    public class FuncProvider<T> : IProvider<T>
    {
        private readonly Func<T> _func;

        public FuncProvider(Func<T> func)
        {
            _func = func;
        }

        public T Provide() => _func();
    }

    /// <summary>
    /// Provides the value that a function returns for an item.
    /// </summary>
    public class FucValueProvider<TItem, TResult> : IValueProvider<TItem, TResult>
    {
        private readonly Func<TItem, TResult> _func;

        public FucValueProvider(Func<TItem, TResult> func)
        {
            _func = func;
        }

        public TResult Provide(TItem item) => _func(item);
    }
}
