using System;
using System.IO;
using System.Threading.Tasks;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.LoggingUtility.Implementations
{
    /// <summary>
    /// LoggerTxtAsync.
    /// </summary>
    public class LoggerTxtAsync : ILogger, IDisposable
    {
        /// <summary>
        /// The message formatter.
        /// </summary>
        private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();

        /// <summary>
        /// Path.
        /// </summary>
        private string _path = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");

        /// <summary>
        /// Serializes access to the log file.
        /// </summary>
        private readonly object _fileLock = new object();

        /// <summary>
        /// Set while the current thread is writing to the log file.
        /// </summary>
        [ThreadStatic]
        private static bool _writingLog;

        /// <summary>
        /// Sets the path.
        /// </summary>
        /// <param name="fullLogFilePath">Full path to log file.</param>
        /// <returns></returns>
        public LoggerTxtAsync SetPath(string fullLogFilePath)
        {
            _path = fullLogFilePath;
            return this;
        }

        /// <summary>
        /// Sets the message formatter.
        /// </summary>
        /// <param name="messageFormatter">The message formatter.</param>
        /// <returns></returns>
        public LoggerTxtAsync SetMessageFormatter(IMessageFormatter messageFormatter)
        {
            _messageFormatter = messageFormatter;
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
            // Formatting also runs on the pool thread, so the timestamp and argument property
            // values are read when the task runs, not at the call. Concurrent calls may reach the
            // file in any order.
            await Task.Run(() =>
            {
                try
                {
                    // Failures are swallowed inside the task, so the returned task always
                    // completes without error.
                    WriteToFile(_messageFormatter.FormatMessage(text, args));
                }
                catch
                {
                };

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
                    WriteToFile(_messageFormatter.FormatMessage(ex, args));
                }
                catch
                {
                };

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
                    WriteToFile(_messageFormatter.FormatMessage(text, ex, args));
                }
                catch
                {
                };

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
            await Task.Run(() =>
            {
                try
                {
                    WriteToFile(_messageFormatter.FormatMessage<T>(text, ex, args));
                }
                catch { };

                return;
            });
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
                    WriteToFile(_messageFormatter.FormatMessage(methodBase, ex, args));
                }
                catch { };

                return;
            });
        }

        /// <summary>
        /// Writes to file.
        /// </summary>
        /// <param name="text">The text.</param>
        private void WriteToFile(string text)
        {
            // The file is created if missing and opened per entry. Writes from parallel tasks
            // are serialized by a lock, so each opens the file in turn.
            lock (_fileLock)
            {
                _writingLog = true;
                try
                {
                    using (TextWriter varTW = TextWriter.Synchronized(File.AppendText(this._path)))
                    {
                        // Each entry is preceded by a tab and a bare line feed.
                        varTW.Write("\t\n");
                        varTW.WriteLine(text);
                        varTW.Close();
                    }
                }
                finally
                {
                    _writingLog = false;
                }
            }
        }

        /// <summary>
        /// Sets to catch first chance exceptions.
        /// </summary>
        /// <returns></returns>
        public LoggerTxtAsync SetToCatchFirstChanceExceptions()
        {
            // Each call adds the handlers again, and each Remove call takes off one subscription.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // FirstChanceException is raised for every thrown exception, including ones caught
            // later.
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
            return this;
        }

        /// <summary>
        /// Removes the catch first chance exceptions handlers.
        /// </summary>
        public void RemoveCatchFirstChanceExceptionsHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
        }

        /// <summary>
        /// Currents the domain_ first chance exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs"/> instance containing the event data.</param>
        private async void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
        {
            // An async void handler returns at the first await, so the throwing thread continues
            // while the write is queued.
            if (_writingLog)
            {
                return;
            }

            await WriteLine(e.Exception);
        }

        /// <summary>
        /// Currents the domain_ unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Written and waited for off this thread's synchronization context, whose posted
            // continuation this blocked thread could never run.
            Task.Run(() => WriteLine(Convert.ToString(e.ExceptionObject))).Wait();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose only unhooks the AppDomain handlers.
            RemoveCatchFirstChanceExceptionsHandlers();
        }
    }
}
