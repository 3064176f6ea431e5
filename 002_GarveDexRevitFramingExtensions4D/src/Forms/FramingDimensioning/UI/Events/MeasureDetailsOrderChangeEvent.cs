using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The measure details of the chosen rule were reordered.
    /// </summary>
    public class MeasureDetailsOrderChangeEvent : PubSubEvent
    {
    }
}
