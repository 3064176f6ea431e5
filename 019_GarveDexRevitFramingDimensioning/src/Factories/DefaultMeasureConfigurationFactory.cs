using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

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

        /// <summary>The views a rule of one category is available in: the front and the top view.</summary>
        public static ElementViewType[] GetStandardAvailableViews()
        {
            return new[] { ElementViewType.FrontView, ElementViewType.TopView };
        }

        /// <summary>The views a rule of point based details is available in: the standard ones and the formwork view.</summary>
        public static ElementViewType[] GetPointBasedDetailsAvailableViews()
        {
            return new[] { ElementViewType.FrontView, ElementViewType.TopView, ElementViewType.FormworkView };
        }

        /// <summary>
        /// The category whose parameters a rule offers: its own, or, for a rule of a group of elements (no category),
        /// the category the group's elements have: columns, framing for line based elements, generic models else.
        /// </summary>
        public static long GetCategoryForParametersWhenCategoryInvalid(IRuleTaggingMeasure measureRule)
        {
            if (measureRule.Category != (long)BuiltInCategory.INVALID)
            {
                return measureRule.Category;
            }
            switch ((ViewRuleGroupId)measureRule.GroupId)
            {
                case ViewRuleGroupId.Columns:
                    return (long)BuiltInCategory.OST_StructuralColumns;
                case ViewRuleGroupId.LineBased:
                    return (long)BuiltInCategory.OST_StructuralFraming;
                default:
                    return (long)BuiltInCategory.OST_GenericModel;
            }
        }
    }
}
