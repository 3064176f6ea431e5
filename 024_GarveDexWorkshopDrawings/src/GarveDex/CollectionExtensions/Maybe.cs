using System;

namespace GarveDex.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing: Do runs only when it is there.
    /// </summary>
    public class Maybe<T>
    {
        private Maybe(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public bool HasValue => Value != null;

        public static Maybe<T> Some(T value) => new Maybe<T>(value);

        public static Maybe<T> None() => new Maybe<T>(default);

        public void Do(Action<T> action)
        {
            if (Value != null)
            {
                action(Value);
            }
        }
    }
}
