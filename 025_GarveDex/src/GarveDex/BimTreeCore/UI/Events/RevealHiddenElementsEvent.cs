using Prism.Events;

namespace GarveDex.BimTreeCore.UI.Events
{
    /// <summary>
    /// Published when the user asks to show again the elements hidden in the view.
    /// </summary>
    public class RevealHiddenElementsEvent : PubSubEvent
    {
    }
}
