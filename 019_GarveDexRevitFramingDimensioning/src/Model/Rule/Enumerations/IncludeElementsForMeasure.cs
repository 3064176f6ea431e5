/*
 * Which elements to include in measuring. Description attributes hold the display text, and All,
 * which is 0, is the default.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    public enum IncludeElementsForMeasure
    {
        [Description("All")]
        All,
        [Description("Intersecting Elements")]
        Intersecting,
        [Description("All except Intersecting Elements")]
        NotIntersecting
    }
}
