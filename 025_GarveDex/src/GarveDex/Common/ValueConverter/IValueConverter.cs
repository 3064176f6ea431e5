namespace GarveDex.Common.ValueConverter
{
    /// <summary>
    /// Converts a value of type TFrom to TTo, e.g. between what a user sees and what the model stores.
    /// </summary>
    public interface IValueConverter<TFrom, TTo>
    {
        TTo Convert(TFrom value);
    }
}
