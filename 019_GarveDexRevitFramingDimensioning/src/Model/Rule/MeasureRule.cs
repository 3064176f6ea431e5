using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How the elements of one category are measured, in the views it is available for.
    /// </summary>
    [XmlInclude(typeof(RebarMeasureRule))]
    public class MeasureRule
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
    }
}
