/*
 * Queues telemetry events and forwards them in batches to the installed sender, using one
 * background thread that the static constructor starts. Send never blocks on delivery. Shutdown
 * closes the queue, waits for queued events to go out, then reverts to the discarding sender.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace GarveDex.DataAnalytics
{
    public class TelemetryController
    {
        private static readonly Thread _dispatchThread;
        private static bool _isShutdown = false;
        /// <summary>
        /// Volatile so that the dispatch thread sees a sender set by SetTelemetrySender; that
        /// thread reads it once per batch.
        /// </summary>
        private static volatile ITelemetrySender _instance = new EmptyTelemetrySender();
        private static readonly BlockingCollection<TelemetryEvent> _queue = new BlockingCollection<TelemetryEvent>();

        static TelemetryController()
        {
            _dispatchThread = new Thread(ProcessQueue)
            {
                IsBackground = true,
                Name = $"IxsatoTelemetryDispatchThread{Guid.NewGuid():N}"
            };

            _dispatchThread.Start();
        }

        private static void ProcessQueue()
        {
            foreach (var firstEvent in _queue.GetConsumingEnumerable())
            {
                // Drains whatever else is already queued without blocking, so a burst of five
                // events goes out as one batch.
                var batch = new List<TelemetryEvent> { firstEvent };
                while (_queue.TryTake(out var next))
                    batch.Add(next);

                // Sent synchronously so batches go out one at a time; a failure drops that batch
                // and dispatching continues.
                try { _instance.Send(batch).GetAwaiter().GetResult(); }
                catch { /* ignore */ }
            }
        }

        public static bool IsEmpty() => _instance is EmptyTelemetrySender;

        public static void SetTelemetrySender(ITelemetrySender sender)
        {
            _instance = sender ?? new EmptyTelemetrySender();
        }

        public static void Shutdown()
        {
            if (_isShutdown)
                return;

            _isShutdown = true;
            _queue.CompleteAdding();
            // The dispatch thread must finish flushing and leave the consuming loop before the
            // queue is disposed.
            _dispatchThread.Join();
            _queue.Dispose();
            _instance = new EmptyTelemetrySender();
        }

        public static void Send(TelemetryEvent e)
        {
            if (e == null || _isShutdown || _queue.IsAddingCompleted)
                return;

            // Shutdown can close the queue between the check above and this add; the catch turns
            // that case into a silent drop.
            try { _queue.TryAdd(e); }
            catch (InvalidOperationException) { /* queue closed */ }
        }

        public static void Send(IEnumerable<TelemetryEvent> events)
        {
            if (events == null || _isShutdown || _queue.IsAddingCompleted)
                return;

            try
            {
                foreach (var item in events)
                    _queue.TryAdd(item);
            }
            catch (InvalidOperationException) { /* queue closed */ }
        }

        public static void SendCommand(string eventName, string result, string additionalInfo = "None")
            => Send(TelemetryEvent.CreateCommand(eventName, result, additionalInfo));
    }
}
