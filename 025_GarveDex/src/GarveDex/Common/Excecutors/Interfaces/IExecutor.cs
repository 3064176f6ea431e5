namespace GarveDex.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs work of type T where it may run, e.g. an action in Revit's API context.
    /// </summary>
    public interface IExecutor<T>
    {
        void Execute(T work);
    }
}
