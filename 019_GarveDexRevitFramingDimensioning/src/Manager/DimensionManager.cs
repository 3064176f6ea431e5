/*
 * Rebuilds an existing dimension group with a configuration. Update reads the group id stored on
 * the dimension, loads the group, and resolves its recorded elements in the host document or in
 * linked models. It then deletes the old dimensions, along with the text notes and tags saved
 * under the group's id and their records. Finally it measures the elements again and saves the new
 * dimensions, text notes and tags under one new group id. Deleting and creating elements happen in
 * the measurer's view document, so Update must run inside an open transaction.
 */
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.Common.Messaging;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Modifies the group of dimensions a dimension belongs to: deletes the group's dimensions, text notes and tags
    /// and measures the group's elements again with a configuration, as a new group.
    /// </summary>
    public class DimensionManager
    {
        /// <summary>
        /// Repository on the dimension element itself; Update reads its first stored string as the
        /// group id.
        /// </summary>
        private readonly EntityRepository<string> _dimensionGroupIdRepository;
        private readonly IRepository<DimensionGroup> _dimensionGroupRepository;
        /// <summary>
        /// This and the tag repository may be null; Update then skips deleting and saving that kind
        /// of record.
        /// </summary>
        private readonly TextNotesGroupEntityRepository _textNotesRepository;
        private readonly TagEntityRepository _tagRepository;
        private readonly IMessenger _messenger;

        /// <param name="dimensionGroupIdRepository">The id of the group, kept on the dimension.</param>
        public DimensionManager(EntityRepository<string> dimensionGroupIdRepository, IRepository<DimensionGroup> dimensionGroupRepository,
            TextNotesGroupEntityRepository textNotesRepository, TagEntityRepository tagRepository, IMessenger messenger)
        {
            _dimensionGroupIdRepository = dimensionGroupIdRepository;
            _dimensionGroupRepository = dimensionGroupRepository;
            _textNotesRepository = textNotesRepository;
            _tagRepository = tagRepository;
            _messenger = messenger;
        }

        public void Update(MeasureConfiguration configuration, ElementMeasurerGeneric measurer,
            ElementMeasureBuilderByConfigurationFactory elementMeasureBuilder, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            string groupId = _dimensionGroupIdRepository.Get().FirstOrDefault();
            DimensionGroup group = groupId == null ? null : _dimensionGroupRepository.Get(groupId).Value;
            // No stored id, or no group found for it, ends with a message and leaves the document
            // unchanged.
            if (group == null)
            {
                _messenger.ShowMessage(Localization.GetString("messageDimensionDoesNotHaveAnyConfig"), Localization.GetString("captionNotFound"));
                return;
            }
            Document doc = measurer.ViewProvider.Provide().Document;
            // Elements are resolved before anything is deleted; recorded elements that no longer
            // exist, or whose link is not loaded, are dropped, so the new group may measure fewer
            // elements.
            var elements = group.ElementsInDocument.Select(e => Find(doc, e)).Where(e => e != null).Select(e => new ElementOrLinkedElement(e, doc)).ToList();

            Delete(doc, group.Dimensions);
            // The old record is removed outright; the new group gets a fresh id from
            // DimensionPersister rather than reusing this one.
            _dimensionGroupRepository.Delete(group.ID);
            // Text notes and tags are stored as DimensionGroup records under the old group id,
            // with their element ids in Dimensions, so the same Delete removes them.
            foreach (var repository in new EntityRepository<DimensionGroup>[] { _textNotesRepository, _tagRepository }.Where(r => r != null))
            {
                repository.Get(group.ID.ToString()).Do(made => Delete(doc, made.Dimensions));
                repository.Delete(group.ID);
            }

            IList<Dimension> dimensions = measurer.MeasureElements(elements, elementMeasureBuilder.Create(configuration),
                new MeasurementManagerFactoryByConfig(measurer.ViewProvider).Create(configuration.Settings), parametersProvider,
                out List<Element> textNotes, out IList<DimensionAndTag> tags, true, true, true, null,
                configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);
            // Passing true keeps the same element records on the new group, so it can be rebuilt
            // again later.
            Guid newGroupId = new DimensionPersister(configuration, _dimensionGroupRepository)
                .SaveDimensions(dimensions, group.ElementsInDocument, true);
            if (_textNotesRepository != null)
            {
                new TextNotesPersister(configuration, _textNotesRepository).Save(textNotes, newGroupId);
            }
            // An empty tag list saves no tag record, while a text notes record is saved even when
            // no notes were made.
            if (_tagRepository != null && tags.Any())
            {
                new TagsPersister(configuration, _tagRepository).Save(tags, newGroupId);
            }
        }

        /// <summary>The measured element, in the document or in a model linked into it.</summary>
        private static Element Find(Document doc, ElementInDocument element)
        {
            // An empty path or the host's own path means the host document; otherwise the first
            // loaded link whose document path matches is used, or null when none matches.
            Document holder = string.IsNullOrEmpty(element.DocumentPathName) || element.DocumentPathName == doc.PathName
                ? doc
                : new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                    .Select(l => l.GetLinkDocument()).FirstOrDefault(d => d?.PathName == element.DocumentPathName);
            // A null holder gives null, which the caller filters out.
            return holder?.GetElement(new ElementId(element.ElementId));
        }

        private static void Delete(Document doc, IEnumerable<long> ids)
        {
            // The Where runs lazily, just before each delete, so an id already removed (for
            // example as a dependent of an earlier deletion) is skipped rather than deleted twice.
            foreach (long id in ids.Where(id => doc.GetElement(new ElementId(id)) != null))
            {
                doc.Delete(new ElementId(id));
            }
        }
    }
}
