using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How the elements of one category are measured, in the views it is available for.
    /// </summary>
    [XmlInclude(typeof(RebarMeasureRule))]
    public class MeasureRule : IRuleTaggingMeasure
    {
        public MeasureRule()
        { }

        public MeasureRule(IEnumerable<ElementViewType> availableViews)
        {
            AvailableViews = availableViews.ToList();
        }

        /// <summary>The category of the elements the rule measures.</summary>
        public long Category { get; set; }

        public List<ElementViewType> AvailableViews { get; set; } = new List<ElementViewType>();

        public string Name { get; set; }

        /// <summary>The name of the rule's tab; rules of one category and group are told apart by it.</summary>
        public string DisplayName { get; set; }

        /// <summary>The <see cref="ViewRuleGroupId"/> of a rule for a group of elements rather than a category.</summary>
        public int GroupId { get; set; }

        public bool IsPointBased { get; set; }

        public BuiltInCategory FilterParameterCategory { get; set; } = BuiltInCategory.INVALID;

        /// <summary>One set of measure details for each view the rule is available for.</summary>
        public int DetailsCount => AvailableViews.Count;

        public bool IsPointFaceBasedRule() => GroupId == (int)ViewRuleGroupId.PointFaceBased;

        public bool IsFaceOrHostPointBasedDetails() => IsPointFaceBasedRule() || GroupId == (int)ViewRuleGroupId.HostedPointBaseDetails;

        public bool IsMultiCategoryFiltersAvailable() => IsFaceOrHostPointBasedDetails() || GroupId == (int)ViewRuleGroupId.LineBased;
    }
}
