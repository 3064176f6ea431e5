/*
 * Contract that returns a single value of T on request, with no input.
 */
namespace GarveDex.Revit.FramingDimensioning.Common.Selectors
{
    public interface ISelector<T>
    {
        T Get();
    }
}
