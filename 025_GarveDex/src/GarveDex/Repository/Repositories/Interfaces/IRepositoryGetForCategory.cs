using System.Collections.Generic;

namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads the items that apply to a category, by the category's id.
    /// </summary>
    public interface IRepositoryGetForCategory<T>
    {
        List<T> GetForCatagory(long categoryId);
    }

    /// <summary>
    /// Reads the items of a category, or one item by its id.
    /// </summary>
    public interface IRepositoryGetByIdGetForCategory<T> : IRepositoryGetForCategory<T>, IGetRepositoryWithMaybe<T>
    {
    }
}
