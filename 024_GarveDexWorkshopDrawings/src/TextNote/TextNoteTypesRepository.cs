/*
 * Lists a document's text note types as DisplayModels keyed by each type's UniqueId, with the
 * type's name as the display text. The dictionary is built on the first Get call and kept, so
 * types added to the document afterwards are not seen by this instance.
 */
using GarveDex.WorkshopDrawings.Model;
using GarveDex.Common.Model;
using GarveDex.ElementUtils;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class TextNoteTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
        private readonly Document _doc;
        private IDictionary<string, DisplayModel> _dimensionTypeModels;

        public TextNoteTypesRepository(Document doc)
        {
            _doc = doc;
        }

        public List<DisplayModel> Get()
        {
            return GetDimensionTypes().Values.ToList();
        }

        /// <summary>
        /// Returns None for an unknown id instead of throwing.
        /// </summary>
        public Maybe<DisplayModel> Get(string id)
        {
            return GetDimensionTypes().ContainsKey(id) ? Maybe<DisplayModel>.Some(GetDimensionTypes()[id]) : Maybe<DisplayModel>.None();
        }

        private IDictionary<string, DisplayModel> GetDimensionTypes()
        {
            if (_dimensionTypeModels == null)
            {
                _dimensionTypeModels = _doc.GetAllTextNoteTypes().Select(d => new DisplayModel(d.UniqueId, d.Name))
                    .ToDictionary(d => d.Id, d => d)!;
            }

            return _dimensionTypeModels;
        }
    }
}
