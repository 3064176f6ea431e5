using System;
using System.Threading.Tasks;

namespace GarveDex.LoggingUtility.Implementations
{
    /// <summary>
    /// DebugConsoleLogger.
    /// </summary>
    public class DebugConsoleLogger : ILogger, IDisposable
    {
        private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();

        /// <summary>
        /// Sets the message formatter.
        /// </summary>
        /// <param name="messageFormatter">The message formatter.</param>
        /// <returns></returns>
        public DebugConsoleLogger SetMessageFormatter(IMessageFormatter messageFormatter)
        {
            // Returns this so setup calls can be chained.
            _messageFormatter = messageFormatter;
            return this;
        }

        /// <summary>
        /// Sets to catch first chance exceptions.
        /// </summary>
        /// <returns></returns>
        public DebugConsoleLogger SetToCatchFirstChanceExceptions()
        {
            // Each call adds the handlers again, and each Remove call takes off one subscription.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // FirstChanceException is raised for every thrown exception, including ones caught
            // later, before any catch block runs.
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
            return this;
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public async Task WriteLine(string text, params object[] args)
        {
            // The body runs on a thread pool thread, and the task completes when it finishes.
            await Task.Run(() =>
            {
                try
                {
                } catch { };

                return;
            });
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public async Task WriteLine(Exception ex, params object[] args)
        {
            await Task.Run(() =>
            {
                try
                {
                }
                catch { };

                return;
            });
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public async Task WriteLine(string text, Exception ex, params object[] args)
        {
            await Task.Run(() =>
            {
                try
                {

                }
                catch { };

                return;
            });
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public async Task WriteLine<T>(string text, Exception ex, params object[] args)
        {
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public async Task WriteLine(System.Reflection.MethodBase methodBase, Exception ex, params object[] args)
        {
            await Task.Run(() =>
            {
                try
                {

                }
                catch { };

                return;
            });
        }

        /// <summary>
        /// Removes the catch first chance exceptions handlers.
        /// </summary>
        public void RemoveCatchFirstChanceExceptionsHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            // Removing a handler that was never added has no effect.
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
        }

        /// <summary>
        /// Currents the domain_ first chance exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs"/> instance containing the event data.</param>
        private async void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
        {
            // An async void handler returns to the runtime at the first await, so the throwing
            // thread does not wait for the write.
            await WriteLine(e.Exception);
        }

        /// <summary>
        /// Currents the domain_ unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private async void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
                await WriteLine(ex);
            else
                await WriteLine(Convert.ToString(e.ExceptionObject));
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose only unhooks the AppDomain handlers. There is nothing else to release.
            RemoveCatchFirstChanceExceptionsHandlers();
        }
    }
}
