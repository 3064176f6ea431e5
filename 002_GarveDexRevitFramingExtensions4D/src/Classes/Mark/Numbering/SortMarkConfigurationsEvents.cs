using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// The folder of the sort and mark configurations changed.
    /// </summary>
    public class SortMarkConfigurationsPathChangedEvent : PubSubEvent
    {
    }

    public class SortMarkConfigurationsSomeConfigurationsFoundEvent : PubSubEvent
    {
    }

    public class SortMarkConfigurationsNoneConfigurationsFoundEvent : PubSubEvent
    {
    }
}
