using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The rule (or the global geometry) chosen in the configuration tree, or changed there.
    /// </summary>
    public class MeasureRuleChangeEvent : PubSubEvent<object>
    {
    }
}
