using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// The configuration the smart assemblies start with: rules for the point based elements alone (generic models,
    /// structural connections, specialty equipment), measured in every view.
    /// </summary>
    public class OnlyPointBasedRulesMeasureConfigurationFactory
    {
        public MeasureConfiguration Create(string name)
        {
            var configuration = new MeasureConfiguration { Name = name };
            foreach (var category in new[] { BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_SpecialityEquipment })
            {
                configuration.Rules.Add(new MeasureRule { Category = (long)category });
            }
            return configuration;
        }
    }
}
