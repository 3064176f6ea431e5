/*
 * Turns a message, an exception, a type, a method and extra arguments into one multi-line text
 * block framed by start and end banners. All five public overloads pass their inputs to the
 * private FormatMessage, with null for whatever they lack. That method appends each non-null
 * section in a fixed order: class name, message, exception, method signature, then argument
 * properties read through TypeDescriptor. Each call builds its own StringBuilder and the class
 * holds only constants, so one instance can serve any number of calls.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;

namespace GarveDex.LoggingUtility
{
    /// <summary>
    /// DefaultMessageFormatter.
    /// </summary>
    public class DefaultMessageFormatter : IMessageFormatter
    {
        /// <summary>
        /// Br Line 
        /// </summary>
        private const string _brLineStart = "<<<----------------------------------------START ZALTEZA DEBUG--------------------------------------------------------->>>";
        /// <summary>
        /// Br End 
        /// </summary>
        private const string _brLineEnd = "<<<----------------------------------------END ZALTEZA DEBUG--------------------------------------------------------->>>";
        /// <summary>
        /// Br line.
        /// </summary>
        private const string _brLine =     "-----------------------------------------------------------------------------------------------------------";

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public string FormatMessage(string text, params object[] args)
        {
            // Type, exception and method are null here, so only the header, message and argument
            // sections can appear.
            return FormatMessage(null, text, null, null , args);
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public string FormatMessage(Exception ex, params object[] args)
        {
            // No MESSAGE section is written; the exception section carries the content.
            return FormatMessage(null, null, ex, null, args);
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public string FormatMessage(string text, Exception ex, params object[] args)
        {
            return FormatMessage(null, text, ex, null, args);
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public string FormatMessage<T>(string text, Exception ex, params object[] args)
        {
            Type type = typeof(T);
            // T supplies the CLASS NAME section through Type.FullName, so the name appears with
            // its namespace.
            return FormatMessage(type, text, ex, null, args);
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public string FormatMessage(MethodBase methodBase, Exception ex, params object[] args)
        {
            return FormatMessage(null, null, ex, methodBase, args);
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="text">The text.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="methodBase">The method base.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        private string FormatMessage(Type type, string text, Exception ex, MethodBase methodBase, params object[] args)
        {
            StringBuilder writeMessage = new StringBuilder();
            writeMessage.AppendLine(_brLine);
            writeMessage.AppendLine(_brLineStart);
            // Local time to the second on a 24-hour clock, year first; no time zone is written.
            writeMessage.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            writeMessage.AppendLine(_brLine);

            if (type != null)
            {
                writeMessage.AppendLine("CLASS NAME:");
                writeMessage.AppendLine(type.FullName);
                writeMessage.AppendLine(_brLine);
            }

            // An empty string is skipped just like null, so no bare MESSAGE heading is written.
            if (!String.IsNullOrEmpty(text))
            {
                writeMessage.AppendLine("MESSAGE:");
                writeMessage.AppendLine(text);
                writeMessage.AppendLine(_brLine);
            }

            if (ex != null)
            {
                writeMessage.AppendLine("EXCEPTION SOURCE:");
                // Source can be null; AppendLine with a null string still writes the line break,
                // leaving a blank line under the heading.
                writeMessage.AppendLine(ex.Source);
                writeMessage.AppendLine(_brLine);

                writeMessage.AppendLine("EXCEPTION TARGET SITE:");
                // When TargetSite is null, the ?. yields null and the interpolation yields an
                // empty line instead of throwing.
                writeMessage.AppendLine($"{ex.TargetSite?.DeclaringType}");
                writeMessage.AppendLine(_brLine);

                writeMessage.AppendLine("EXCEPTION:");
                // Exception.ToString adds the type, message, inner exceptions and stack trace.
                writeMessage.AppendLine($"{ex}");
                writeMessage.AppendLine(_brLine);

            }

            if (methodBase != null)
            {
                // A reflection failure is swallowed, keeping any lines already appended and going
                // on to the arguments.
                try
                {
                    // The preceding section already ended with a separator, so two separator lines
                    // appear in a row here.
                    writeMessage.AppendLine(_brLine);
                    writeMessage.AppendLine("METHOD : " + methodBase.Name);
                    ParameterInfo[] Params = methodBase.GetParameters();

                    if (Params != null)
                    {
                        writeMessage.AppendLine(_brLine);
                        for (int k = 0; k < Params.Length; k++)
                        {
                            // ParameterInfo.ToString yields the parameter type and name, for
                            // example "System.String text".
                            writeMessage.AppendLine($"METHOD PARAM : {Params[k]}");
                        }
                    }
                }
                catch
                {
                }
            }

            // A params call with no values passes an empty array, not null, so the PARAMETERS
            // heading and separators are still written; only an explicit null skips them.
            if (args != null)
            {
                // The helper appends to the same builder and returns it, so the reassignment keeps
                // the same object.
                writeMessage = AppendArgsInformation(args, writeMessage);
            }

            writeMessage.AppendLine(_brLineEnd);


            return writeMessage.ToString();
        }

        /// <summary>
        /// Appends the arguments information.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="sb">The sb.</param>
        /// <returns></returns>
        private StringBuilder AppendArgsInformation(object[] args, StringBuilder sb)
        {
            // A getter that throws at the top level ends that argument's listing, while one that
            // throws at the nested level skips only that nested property.
            try
            {
                sb.AppendLine(_brLine);
                sb.AppendLine("PARAMETERS:");
                for (int i = 0; i < args.Length; i++)
                {
                    try
                    {
                        // Each argument's public properties are listed, and each non-null value is
                        // expanded exactly one level further with deeper indentation. For new { Id
                        // = 5 } this gives "NAME:Id" and "   VALUE:5", with nothing nested because
                        // Int32 exposes no properties.
                        foreach(PropertyDescriptor property in TypeDescriptor.GetProperties(args[i]))
                        {
                            string name = property.Name;
                            object value = property.GetValue(args[i]);

                            sb.AppendLine($"NAME:" + name);
                            sb.AppendLine($"   VALUE:{value}");
                            
                            if (value != null)
                            {
                                var properties2 = TypeDescriptor.GetProperties(value);
                                if (properties2 != null)
                                {
                                    foreach (PropertyDescriptor property2 in properties2)
                                    {
                                        try
                                        {
                                            string name2 = property2.Name;
                                            object value2 = property2.GetValue(value);

                                            sb.AppendLine($"   NAME:" + name2);
                                            sb.AppendLine($"      VALUE:{value2}");
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            // Written even when enumeration failed, so the PARAMETERS block is always closed
            // before the end banner.
            sb.AppendLine(_brLine);
            return sb;
        }
    }
}
