using System.Collections.Generic;
using GarveDex.CollectionExtensions;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// One item of a repository, by its id, as a repository of its own: the others are not seen.
    /// </summary>
    public class OneItemRepository<T> : IRepository<T>
    {
        private readonly IRepository<T> _repository;
        private readonly string _id;

        public OneItemRepository(IRepository<T> repository, string id)
        {
            _repository = repository;
            _id = id;
        }

        public List<T> Get()
        {
            Maybe<T> item = Get(_id);
            return item.HasValue ? new List<T> { item.Value } : new List<T>();
        }

        public Maybe<T> Get(string id) => id == _id ? _repository.Get(id) : Maybe<T>.None();

        public void Save(T item) => _repository.Save(item);

        public void Delete(object id)
        {
            if (id?.ToString() == _id)
            {
                _repository.Delete(id);
            }
        }
    }
}
