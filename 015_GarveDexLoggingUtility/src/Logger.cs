using System;

namespace GarveDex.LoggingUtility
{
    /// <summary>
    /// Logger
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Backing field of Logger => needs to be set using the <see cref="SetLogger(ILogger)"/> method.
        /// </summary>
        private static ILogger _instance;

        #region Constructors

        /// <summary>
        /// Free constructor for instantiation of Logger.
        /// </summary>
        static Logger() 
        {
            // An EmptyLogger is installed from the start, so calls made before SetLogger do
            // nothing instead of failing.
            _instance = new Implementations.EmptyLogger();
        }

        #endregion

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEmpty()
        {
            // True only while an EmptyLogger is installed. After SetLogger(null) this returns
            // false even though nothing is logged.
            return _instance is Implementations.EmptyLogger;
        }

        /// <summary>
        /// Sets the logger.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public static void SetLogger(ILogger logger)
        {
            // The previous logger is not disposed here. Its owner must call Dispose to unhook any
            // exception handlers. A null logger turns every write into a no-op through the
            // null-conditional calls.
            _instance = logger;
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        public static void WriteLine(string text, params object[] args)
        {
            // The returned Task is discarded, so background loggers finish after this returns and
            // their completion is never observed.
            _instance?.WriteLine(text, args);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        public static void WriteLine(Exception ex, params object[] args)
        {
            _instance?.WriteLine(ex, args);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        public static void WriteLine(string text, Exception ex, params object[] args)
        {
            _instance?.WriteLine(text, ex, args);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        public static void WriteLine<T>(string text, Exception ex , params object[] args)
        {
            _instance?.WriteLine<T>(text, ex, args);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        public static void WriteLine(System.Reflection.MethodBase methodBase, Exception ex, params object[] args)
        {
            _instance?.WriteLine(methodBase, ex, args);
        }
        
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public static void Dispose()
        {
            // Dispose leaves the instance installed, and later writes still reach it.
            _instance?.Dispose();
        }
    }
}
