using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Configurations the program makes itself.
    /// </summary>
    public class DefaultMeasureConfigurationFactory
    {
        /// <summary>A configuration that measures the grids, the levels or both.</summary>
        public MeasureConfiguration CreateGridsAndLevelsConfiguration(string name, bool includeGrids, bool includeLevels)
        {
            var configuration = new MeasureConfiguration { Name = name };
            if (includeGrids)
            {
                configuration.Rules.Add(new MeasureRule { Category = (long)BuiltInCategory.OST_Grids });
            }
            if (includeLevels)
            {
                configuration.Rules.Add(new MeasureRule { Category = (long)BuiltInCategory.OST_Levels });
            }
            return configuration;
        }
    }
}
