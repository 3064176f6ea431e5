/*
 * Records the text notes made by one run of a configuration as a DimensionGroup in the text notes
 * repository, under the id of the dimension group they belong to. DimensionManager later reads
 * this record by that id to delete the notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Keeps the text notes (and their lines) made with a group of dimensions, under the dimensions' group id.
    /// </summary>
    public class TextNotesPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly TextNotesGroupEntityRepository _repository;

        public TextNotesPersister(MeasureConfiguration configuration, TextNotesGroupEntityRepository repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        /// <summary>
        /// Short form without measured elements, so the record's ElementsInDocument ends up an
        /// empty list.
        /// </summary>
        public void Save(IEnumerable<Element> textNotes, Guid groupId) => Save(textNotes, null, false, groupId);

        public void Save(IEnumerable<Element> textNotes, IEnumerable<ElementInDocument> measuredElements, bool saveWithElements, Guid groupId)
        {
            // Here Dimensions holds the text notes' element ids; a null textNotes saves an empty
            // list, so a record is still written. Measured elements are kept only when
            // saveWithElements is true and they are not null.
            _repository.Save(new DimensionGroup
            {
                ID = groupId,
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                Dimensions = (textNotes ?? Enumerable.Empty<Element>()).Select(t => t.Id.Value).ToList(),
                ElementsInDocument = saveWithElements && measuredElements != null ? measuredElements.ToList() : new List<ElementInDocument>(),
            });
        }
    }
}
