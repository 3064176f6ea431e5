using Prism.Events;

namespace GarveDex.Common.Events
{
    /// <summary>
    /// Published when the selected item of a list changes; the payload is the new item.
    /// </summary>
    public class ItemChangedEvent<T> : PubSubEvent<T>
    {
    }
}
