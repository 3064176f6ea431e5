using System;
using System.Reflection;
using System.Threading.Tasks;

namespace GarveDex.LoggingUtility
{
    /// <summary>
    /// ILogger.
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        Task WriteLine(string text, params object[] args);

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        Task WriteLine(Exception ex, params object[] args);

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        Task WriteLine(string text, Exception ex, params object[] args);

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        Task WriteLine<T>(string text, Exception ex, params object[] args);

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        Task WriteLine(MethodBase methodBase, Exception ex, params object[] args);
    }
}
