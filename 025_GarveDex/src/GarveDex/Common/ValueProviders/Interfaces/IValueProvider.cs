namespace GarveDex.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Provides a value of type TResult for an item of type TItem.
    /// </summary>
    public interface IValueProvider<TItem, TResult>
    {
        TResult Provide(TItem item);
    }

    /// <summary>
    /// Provides a value of type TResult for three arguments.
    /// </summary>
    public interface IValueProvider<TFirst, TSecond, TThird, TResult>
    {
        TResult Provide(TFirst first, TSecond second, TThird third);
    }
}
