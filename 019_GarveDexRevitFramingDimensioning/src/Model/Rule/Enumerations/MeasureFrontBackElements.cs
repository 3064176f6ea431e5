/*
 * Filter for front and back elements. All is 0 and therefore the default value of the type.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    public enum MeasureFrontBackElements
    {
        [Description("All")]
        All,
        [Description("Front")]
        OnlyFront,
        [Description("Back")]
        OnlyBack
    }
}
