/*
 * Data shapes for a named batch-numbering configuration: it holds a list of per-category entries,
 * and each entry says whether numbering runs for that category and which configuration GUID it
 * uses.
 */
using GarveDex.Repository.Configuration;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    public class ElementsBatchNumeringConfiguration: IXmlConfiguration
    {
        public List<CategoryBatchNumeringConfiguration> BatchNumberingConfigItems { get; set; } = new List<CategoryBatchNumeringConfiguration>();

        public string GUID { get; set; }
        public string ConfigurationName { get; set; }
        public bool IsPedefinedConfig { get; set; }

     
    }
    public class CategoryBatchNumeringConfiguration
    {
        /// <summary>
        /// Starts at -1 until a category id is assigned.
        /// </summary>
        public long CategoryId { get; set; } = -1;

        public bool Perform { get; set; }

        public string ConfigurationGuid { get; set; }
    }
}
