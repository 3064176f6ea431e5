using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// The dimensions (or tags) one run of a configuration created, kept with the configuration and the elements they
    /// measure so that they can be updated or deleted together.
    /// </summary>
    public class DimensionGroup
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid ConfigID { get; set; }

        public string ConfigName { get; set; }

        /// <summary>The ids of the dimensions (or tags) of the group.</summary>
        public List<long> Dimensions { get; set; } = new List<long>();

        /// <summary>The measured elements, each with the document it belongs to.</summary>
        public List<ElementInDocument> ElementsInDocument { get; set; } = new List<ElementInDocument>();
    }
}
