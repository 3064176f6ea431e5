using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// /Interface for event senders.
    /// </summary>
    internal interface IEventsSender
    {
        /// <summary>
        /// Sends <see cref="Ga4Event"/>s.
        /// </summary>
        /// <param name="ga4Events">A collection of <see cref="Ga4Event"/> to send.</param>
        /// <returns><see cref="Task"/> where operation gets done.</returns>
        public Task Send(IEnumerable<Ga4Event> ga4Events);
    }
}
