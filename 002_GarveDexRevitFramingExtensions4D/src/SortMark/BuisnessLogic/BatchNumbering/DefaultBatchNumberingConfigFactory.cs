/*
 * Builds the fallback set of batch-numbering configurations: a one-item list holding a predefined
 * configuration named "Default Configuration", with a fixed GUID and an empty list of category
 * items.
 */
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering
{
    public class DefaultBatchNumberingConfigFactory : IFactory<List<ElementsBatchNumeringConfiguration>>
    {
        public List<ElementsBatchNumeringConfiguration> Construct()
        {
            var defaultConf = new ElementsBatchNumeringConfiguration();

            defaultConf.ConfigurationName = "Default Configuration";
            // The GUID is a constant, so every call returns a configuration with the same
            // identity.
            defaultConf.GUID = "27A687BC-B53A-4C46-90A1-1F8E62C91077";
            defaultConf.IsPedefinedConfig = true;
            return new List<ElementsBatchNumeringConfiguration>()
            {
                defaultConf
            };
        }
    }
}
