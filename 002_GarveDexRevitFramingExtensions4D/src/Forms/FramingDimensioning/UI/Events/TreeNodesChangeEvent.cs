using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The nodes of the configuration tree were built anew.
    /// </summary>
    public class TreeNodesChangeEvent : PubSubEvent
    {
    }
}
