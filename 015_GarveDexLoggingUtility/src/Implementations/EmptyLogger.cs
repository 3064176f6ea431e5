using System;
using System.Reflection;
using System.Threading.Tasks;

namespace GarveDex.LoggingUtility.Implementations
{
    /// <summary>
    /// Null-object logger installed by Logger's static constructor. Every write does nothing and
    /// returns an already completed task, so awaiting it finishes at once.
    /// </summary>
    public class EmptyLogger : ILogger, IDisposable
    {
        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(string text, params object[] args)
        {
            // A Task<bool> satisfies the Task return type. The bool is never read through ILogger.
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(Exception ex, params object[] args)
        {
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(string text, Exception ex, params object[] args)
        {
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine<T>(string text, Exception ex, params object[] args)
        {
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="methodbase">The methodbase.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(MethodBase methodbase, Exception ex, params object[] args)
        {
            // Holds no resources, so Dispose has no effect however often it is called.
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
