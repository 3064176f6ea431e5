using System;
using System.Reflection;

namespace GarveDex.LoggingUtility
{
    /// <summary>
    /// IMessageFormatter.
    /// </summary>
    public interface IMessageFormatter
    {
        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        string FormatMessage(string text, params object[] args);

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        string FormatMessage(Exception ex, params object[] args);

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        string FormatMessage(string text, Exception ex, params object[] args);

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        string FormatMessage<T>(string text, Exception ex, params object[] args);

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        string FormatMessage(MethodBase methodBase, Exception ex, params object[] args);
    }
}
