/*
 * Writes plain-text log entries through one shared static FileLog, which InitLogger creates or the
 * first WriteLine creates lazily from FilePath. Each WriteLine overload lays out its entry
 * differently, and some add the LoggingType, the type T and a caller chain from ReadCallStack. An
 * entry is passed to Logging.WriteLine only when it is not blank. Every WriteLine catches and
 * discards any exception, so a logging failure never reaches the caller.
 */
using System;
using GarveDex.LoggingUtility.Enums;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;
using Ac.Logging;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;

namespace GarveDex.LoggingUtility
{
    /// <summary>
    /// FileLogigng.
    /// </summary>
    public class FileLogigng
    {
        /// <summary>
        /// Separator line.
        /// </summary>
        private const string Brline = "------------------------------------------------------------------------------------------------------------------------";

        /// <summary>
        /// Emty chars.
        /// </summary>
        private const string EmtyChars = "\t\t\t";

        /// <summary>
        /// File name.
        /// </summary>
        private static string FilePath = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");

        /// <summary>
        /// Gets or sets the logging.
        /// </summary>
        /// <value>
        /// The logging.
        /// </value>
        public static FileLog Logging { get; set; }

        /// <summary>
        /// Inits the logger.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public static void InitLogger(string filePath)
        {
            // Replaces both the path and the shared logger; later writes, including any lazy
            // re-creation, use the new path.
            FilePath = filePath;
            Logging = new FileLog(filePath);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <typeparam name="T">typeof.</typeparam>
        /// <param name="logType">The log type.</param>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="stackTraceCount"></param>
        public static void WriteLine<T>(LoggingType logType, string text = "", Exception ex = null, int stackTraceCount = 1)
        {
            try
            {
                // Created from FilePath when InitLogger was never called.
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }

                Type type = typeof(T);

                string textToLog = "";
                switch (logType)
                {
                    // The empty result is never written, because of the blank check below.
                    case LoggingType.Empty:
                        textToLog = String.Empty;
                        break;

                    case LoggingType.Debug:
                        // With text "hi" and the default depth: "DEBUG: My.Type, Caller()." then
                        // three tabs and "MESSAGE: hi", then the separator and two line breaks; ex
                        // is ignored.
                        textToLog = string.Format("{0}: {1}, {2}.{3}{6}MESSAGE: {4}{3}{5}{3}{3}  ", logType.ToString().ToUpper(), type.FullName, ReadCallStack(stackTraceCount), Environment.NewLine, text, Brline, EmtyChars);
                        break;

                    case LoggingType.Error:
                        // This is the Debug layout plus an EXCEPTION line; a null ex formats as
                        // empty. SoftError and HardError use the identical format.
                        textToLog = string.Format("{0}: {1}, {2}.{3}{7}MESSAGE: {4}{3}{7}EXCEPTION: {5}{3}{6}{3}{3}  ", logType.ToString().ToUpper(), type.FullName, ReadCallStack(stackTraceCount), Environment.NewLine, text, ex, Brline, EmtyChars);
                        break;

                    case LoggingType.SoftError:
                        textToLog = string.Format("{0}: {1}, {2}.{3}{7}MESSAGE: {4}{3}{7}EXCEPTION: {5}{3}{6}{3}{3}  ", logType.ToString().ToUpper(), type.FullName, ReadCallStack(stackTraceCount), Environment.NewLine, text, ex, Brline, EmtyChars);
                        break;

                    case LoggingType.HardError:
                        textToLog = string.Format("{0}: {1}, {2}.{3}{7}MESSAGE: {4}{3}{7}EXCEPTION: {5}{3}{6}{3}{3}  ", logType.ToString().ToUpper(), type.FullName, ReadCallStack(stackTraceCount), Environment.NewLine, text, ex, Brline, EmtyChars);
                        break;

                    default:
                        // Any other LoggingType value writes the text unformatted.
                        textToLog = text;
                        break;
                }

                // Whitespace-only results are skipped, which covers Empty and blank text in the
                // default case.
                if (!String.IsNullOrWhiteSpace(textToLog))
                {
                    Logging.WriteLine(textToLog);
                }
            }
            catch
            {; }
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="logType">Type of the log.</param>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="stackTraceCount"></param>
        public static void WriteLine(LoggingType logType, string text, Exception ex, int stackTraceCount = 1)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }

                string textToLog = "";
                switch (logType)
                {
                    case LoggingType.Empty:
                        textToLog = String.Empty;
                        break;

                    case LoggingType.Debug:
                        // Unlike the generic overload, this has no type or caller chain and
                        // ignores ex.
                        textToLog = string.Format("{0}: {1}{2}{3}{2}{2}", logType.ToString().ToUpper(), text, Environment.NewLine, Brline);
                        break;

                    case LoggingType.Error:
                        // The caller chain precedes the text, as in "ERROR: Caller() text", and
                        // the doubled EmtyChars puts six tabs before "EXCEPTION:".
                        textToLog = string.Format("{0}: {6} {1}{2}{5}{5}EXCEPTION: {3}{2}{4}{2}{2}  ", logType.ToString().ToUpper(), text, Environment.NewLine, ex, Brline, EmtyChars, ReadCallStack(stackTraceCount));
                        break;

                    case LoggingType.SoftError:
                        textToLog = string.Format("{0}: {6} {1}{2}{5}{5}EXCEPTION: {3}{2}{4}{2}{2}  ", logType.ToString().ToUpper(), text, Environment.NewLine, ex, Brline, EmtyChars, ReadCallStack(stackTraceCount));
                        break;

                    case LoggingType.HardError:
                        textToLog = string.Format("{0}: {6} {1}{2}{5}{5}EXCEPTION: {3}{2}{4}{2}{2}  ", logType.ToString().ToUpper(), text, Environment.NewLine, ex, Brline, EmtyChars, ReadCallStack(stackTraceCount));
                        break;

                    default:
                        textToLog = text;
                        break;
                }

                if (!String.IsNullOrWhiteSpace(textToLog))
                {
                    Logging.WriteLine(textToLog);
                }
            }
            catch
            {; }
        }

        public static void WriteLine(string text, Exception ex, int stackTraceCount = 1)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }

                // Yields the text, a line break, " : " and the caller chain, then six tabs and the
                // exception; the separator keeps the result from ever being blank.
                string textToLog = string.Format("{0}{1} : {5} {4}{4}EXCEPTION: {2}{1}{3}{1}{1}", text, Environment.NewLine, ex, Brline, EmtyChars, ReadCallStack(stackTraceCount));

                if (!String.IsNullOrWhiteSpace(textToLog))
                {
                    Logging.WriteLine(textToLog);
                }
            }
            catch
            {; }
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void WriteLine(string text)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }

                // Blank text is dropped, leaving just a line break, the separator and two line
                // breaks; otherwise an empty line separates the text from the separator.
                text = String.IsNullOrWhiteSpace(text) ? String.Empty : (text + Environment.NewLine);
                string textToLog = string.Format("{0}{1}{2}{1}{1}", text, Environment.NewLine, Brline);

                if (!String.IsNullOrWhiteSpace(textToLog))
                {
                    Logging.WriteLine(textToLog);
                }
            }
            catch
            {; }
        }

        /// <summary>
        /// Reads the call stack.
        /// </summary>
        /// <param name="no">The no.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadCallStack(int no = 1)
        {
            string text = String.Empty;

            try
            {
                // Zero omits the caller chain from the entry.
                if (no == 0)
                {
                    return text;
                }

                // Frame 0 is this method, which NoInlining keeps as its own frame, and frame 1 is
                // the calling WriteLine. After the increment, the loop reads frames no down to 2,
                // outermost first: no = 1 reads only frame 2, giving "Caller()", and no = 3 gives
                // "A() --> B() --> Caller()".
                StackTrace stackTrace = new StackTrace();
                no++;
                for (int i = no; i > 1; i--)
                {
                    StackFrame frame = stackTrace.GetFrame(i);
                    text += i == no ? string.Format("{0}()", frame.GetMethod().Name) : string.Format(" --> {0}()", frame.GetMethod().Name);
                }

                return text;
            }
            catch
            {
                // A depth beyond the stack makes GetFrame return null and GetMethod throw, which
                // lands here; this text then stands in the entry in place of the chain.
                return "Failed to read Stack Trace";
            }
        }
    }
}
