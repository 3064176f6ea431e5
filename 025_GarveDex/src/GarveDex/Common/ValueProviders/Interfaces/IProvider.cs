namespace GarveDex.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Provides a value of type T.
    /// </summary>
    public interface IProvider<T>
    {
        T Provide();
    }
}
