/*
 * Repository contract that combines get-by-Maybe and get-by-id lookups with saving, and adds
 * delete by an untyped id.
 */
using GarveDex.Repository.Repositories.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    public interface IRepository<T> : IGetRepositoryWithMaybe<T>, IGetRepositoryWithId<T>, ISaveRepository<T>
    {
        void Delete(object id);
    }

    public interface ISaveRepository<T>
    {
        void Save(T item);
    }
}
