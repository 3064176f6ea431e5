/*
 * Discards every telemetry event by returning an already completed task, so callers never wait.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarveDex.DataAnalytics
{
    class EmptyTelemetrySender : ITelemetrySender
    {
        public Task Send(TelemetryEvent e) => Task.CompletedTask;
        public Task Send(IEnumerable<TelemetryEvent> events) => Task.CompletedTask;
    }
}
