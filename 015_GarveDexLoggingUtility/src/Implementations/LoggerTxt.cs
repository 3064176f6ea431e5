using System;
using System.IO;
using System.Threading.Tasks;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.LoggingUtility.Implementations
{
    /// <summary>
    /// LoggerTxt.
    /// </summary>
    public class LoggerTxt : ILogger, IDisposable
    {
        /// <summary>
        /// The message formatter.
        /// </summary>
        private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();

        /// <summary>
        /// Serializes access to the log file.
        /// </summary>
        private readonly object _fileLock = new object();

        /// <summary>
        /// Path.
        /// </summary>
        private string _path = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");

        /// <summary>
        /// Set while the first chance handler is writing on this thread.
        /// </summary>
        [ThreadStatic]
        private static bool _inFirstChanceHandler;

        /// <summary>
        /// Sets the path.
        /// </summary>
        /// <param name="fullLogFilePath">Full path to log file.</param>
        /// <returns></returns>
        public LoggerTxt SetPath(string fullLogFilePath)
        {
            // The path is not checked here. A bad path only shows up on write, where the error is
            // swallowed.
            _path = fullLogFilePath;
            return this;
        }

        /// <summary>
        /// Sets the message formatter.
        /// </summary>
        /// <param name="messageFormatter">The message formatter.</param>
        /// <returns></returns>
        public LoggerTxt SetMessageFormatter(IMessageFormatter messageFormatter)
        {
            // A null formatter makes every write throw inside the catch below, so nothing is
            // logged.
            _messageFormatter = messageFormatter;
            return this;
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(string text, params object[] args)
        {
            // Formatting and the file write run on the calling thread before the completed task is
            // returned. Any failure is swallowed.
            try
            {
                WriteToFile(_messageFormatter.FormatMessage(text, args));
            }
            catch
            {
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(Exception ex, params object[] args)
        {
            try
            {
                WriteToFile(_messageFormatter.FormatMessage(ex, args));
            }
            catch
            {
            }

            return Task.CompletedTask;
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
            try
            {
                WriteToFile(_messageFormatter.FormatMessage(text, ex, args));
            }
            catch
            {
            }

            return Task.CompletedTask;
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
            try
            {
                WriteToFile(_messageFormatter.FormatMessage<T>(text, ex, args));
            }
            catch
            {
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public Task WriteLine(System.Reflection.MethodBase methodBase, Exception ex, params object[] args)
        {
            try
            {
                WriteToFile(_messageFormatter.FormatMessage(methodBase, ex, args));
            }
            catch
            {
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes to file.
        /// </summary>
        /// <param name="text">The text.</param>
        private void WriteToFile(string text)
        {
            // File.AppendText creates the file if missing and the file is opened and closed for
            // each entry. Concurrent calls are serialized by a lock, so each opens the file in turn.
            lock (_fileLock)
            {
                using (TextWriter varTW = TextWriter.Synchronized(File.AppendText(this._path)))
                {
                    // Each entry is preceded by a tab and a bare line feed, not Environment.NewLine.
                    varTW.Write("\t\n");
                    varTW.WriteLine(text);
                    varTW.Close();
                }
            }
        }

        /// <summary>
        /// Sets to catch first chance exceptions.
        /// </summary>
        /// <returns></returns>
        public LoggerTxt SetToCatchFirstChanceExceptions()
        {
            // Each call adds the handlers again, and each Remove call takes off one subscription.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // FirstChanceException is raised for every thrown exception, including caught ones, on
            // the throwing thread before its catch block runs.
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
        private void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
        {
            // Runs synchronously inside the event, so the throwing thread waits for the file
            // write.
            if (_inFirstChanceHandler)
            {
                return;
            }

            _inFirstChanceHandler = true;
            try
            {
                WriteLine(e.Exception);
            }
            finally
            {
                _inFirstChanceHandler = false;
            }
        }

        /// <summary>
        /// Currents the domain_ unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
            {
                WriteLine(ex);
            }
            else
            {
                WriteLine(Convert.ToString(e.ExceptionObject));
            }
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
