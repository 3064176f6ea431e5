/*
 * Records the tags made by one run of a configuration as a DimensionGroup in the tag repository,
 * sharing the group id of the dimensions. DimensionManager uses that record to find and delete the
 * tags when the group is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Keeps the tags made with a group of dimensions, under the dimensions' group id.
    /// </summary>
    public class TagsPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly TagEntityRepository _repository;

        public TagsPersister(MeasureConfiguration configuration, TagEntityRepository repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        /// <summary>
        /// Here Dimensions holds tag element ids; entries without a tag are skipped, so three
        /// entries where one has no tag give two ids. ElementsInDocument is not set.
        /// </summary>
        public void Save(IEnumerable<DimensionAndTag> tags, Guid groupId)
        {
            _repository.Save(new DimensionGroup
            {
                ID = groupId,
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                Dimensions = tags.Where(t => t.Tag != null).Select(t => t.Tag.Id.Value).ToList(),
            });
        }
    }
}
