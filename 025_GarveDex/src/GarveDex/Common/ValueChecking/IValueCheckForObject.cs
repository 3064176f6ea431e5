namespace GarveDex.Common.ValueChecking
{
    /// <summary>
    /// Tells whether a value may be written, e.g. whether text a user typed is a number.
    /// </summary>
    public interface IValueCheckForObject
    {
        bool IsValid(object value);
    }
}
