/*
 * Two payload-free Prism events, used as plain signals through an event aggregator.
 */
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingNodeSettingChanged : PubSubEvent
    {
    }
    
    public class TaggingTab123SettingChanged : PubSubEvent
    {
    }
}
