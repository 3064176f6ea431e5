using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A measurement of a rule's details was switched on (true) or off (false).
    /// </summary>
    public class MeasureSettingChanged : PubSubEvent<bool>
    {
    }
}
