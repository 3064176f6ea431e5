using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The tabs of the chosen rule were reordered, added or removed.
    /// </summary>
    public class MeasureOrderChangeEvent : PubSubEvent
    {
    }
}
