using System.Threading.Tasks;

namespace GarveDex.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Provides a value of type T when the work that makes it has finished.
    /// </summary>
    public interface IProviderAsync<T>
    {
        Task<T> Provide();
    }
}
