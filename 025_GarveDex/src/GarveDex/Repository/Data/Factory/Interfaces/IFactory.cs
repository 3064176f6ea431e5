namespace GarveDex.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Makes a T.
    /// </summary>
    public interface IFactory<T>
    {
        T Construct();
    }

    /// <summary>
    /// Makes a T from an argument.
    /// </summary>
    public interface IFactory<T, TArgument>
    {
        T Construct(TArgument argument);
    }
}
