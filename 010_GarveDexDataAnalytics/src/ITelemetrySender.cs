namespace GarveDex.DataAnalytics
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface to implement to send <see cref="TelemetryEvent"/> to any telemetry benefit.
    /// </summary>
    public interface ITelemetrySender
    {
        /// <summary>
        /// Send a <see cref="TelemetryEvent"/> via implemented interface to any telemetry benefit.
        /// </summary>
        /// <param name="e"><see cref="TelemetryEvent"/> to be send through implemented interface.</param>
        /// <returns><see cref="Task"/> where work gets done.</returns>
        public Task Send(TelemetryEvent e);

        /// <summary>
        /// Send a <see cref="IEnumerable{TelemetryEvent}"/> via implemented interface to any telemetry benefit.
        /// </summary>
        /// <param name="events"><see cref="IEnumerable{TelemetryEvent}"/> to be send through implemented interface.</param>
        /// <returns><see cref="Task"/> where work gets done.</returns>
        public Task Send(IEnumerable<TelemetryEvent> events);
    }

}
