using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Keeps the dimensions one run of a configuration made as a group: the group (with the measured elements where
    /// asked) in the repository, and on each dimension the id of its group.
    /// </summary>
    public class DimensionPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly IRepository<DimensionGroup> _repository;

        public DimensionPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        /// <returns>The id of the group.</returns>
        public Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<ElementInDocument> measuredElements = null, bool saveWithElements = false)
        {
            var list = dimensions.ToList();
            var group = new DimensionGroup
            {
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                Dimensions = list.Select(d => d.Id.Value).ToList(),
                ElementsInDocument = saveWithElements && measuredElements != null ? measuredElements.ToList() : new List<ElementInDocument>(),
            };
            _repository.Save(group);
            foreach (var dimension in list)
            {
                new EntityRepository<string>(new QuickProvider<Element>(dimension), o => Guid.Parse(o)).Save(group.ID.ToString());
            }
            return group.ID;
        }
    }
}
