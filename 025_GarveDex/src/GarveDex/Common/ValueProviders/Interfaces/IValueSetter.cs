namespace GarveDex.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Sets a value of type TValue on an item of type TItem.
    /// </summary>
    public interface IValueSetter<TItem, TValue>
    {
        void SetValue(TItem item, TValue value);
    }
}
