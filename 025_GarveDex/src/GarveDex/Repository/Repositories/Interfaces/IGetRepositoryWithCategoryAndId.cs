namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads the items of a category, or one item by its id.
    /// </summary>
    public interface IGetRepositoryWithCategoryAndId<T> : IRepositoryGetByIdGetForCategory<T>
    {
    }
}
