/*
 * Lists a document's dimension types as display models and finds one by id; each call collects the
 * types from the document again, so nothing is cached.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.CollectionExtensions;
using GarveDex.Common.Model;
using GarveDex.Repository.Repositories.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// The dimension types of a document, by their unique ids, as the configuration windows list them.
    /// </summary>
    public class DimensionTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
        private readonly Document _doc;

        public DimensionTypesRepository(Document doc)
        {
            _doc = doc;
        }

        public List<DisplayModel> Get()
            => new FilteredElementCollector(_doc).OfClass(typeof(DimensionType)).Select(d => new DisplayModel(d.UniqueId, d.Name)).ToList();

        public Maybe<DisplayModel> Get(string id)
        {
            // The lookup builds the whole list and matches each model's Id exactly, so each call
            // costs a full collection; an unknown id gives None.
            var type = Get().FirstOrDefault(d => d.Id == id);
            return type != null ? Maybe<DisplayModel>.Some(type) : Maybe<DisplayModel>.None();
        }
    }
}
