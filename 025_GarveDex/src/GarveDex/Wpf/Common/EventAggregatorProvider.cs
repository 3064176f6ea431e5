using Prism.Events;

namespace GarveDex.Wpf.Common
{
    /// <summary>
    /// The event aggregator shared by all windows, for events that cross windows.
    /// </summary>
    public static class EventAggregatorProvider
    {
        private static readonly IEventAggregator GlobalEventAggregator = new EventAggregator();

        public static IEventAggregator GetGlobalEventAggregator() => GlobalEventAggregator;
    }
}
