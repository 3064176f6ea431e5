/*
 * Factory contracts that create T with no input, with one helper, or with three helpers.
 */
namespace GarveDex.Revit.FramingDimensioning.Common.Factories
{
    public interface IFactory<T>
    {
        T Create();
    }

    public interface IFactory<T, THelper>
    {
        T Create(THelper helper);
    }

    public interface IFactory<T, THelper, TSecondHelper, TThirdHelper>
    {
        /// <summary>
        /// The argument order differs from the type parameter order: TSecondHelper is the first
        /// argument and THelper the second.
        /// </summary>
        T Create(TSecondHelper elementPositionInView, THelper measurementDetails, TThirdHelper side);
    }
}
