using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.Mui.Resources;

namespace Ac.Mui
{
    /// <summary>
    /// The texts of the user interface in the chosen language. A text is looked up by its key in the
    /// Mui resources of the assembly that asks for it; a key that none of them holds comes back as the
    /// given default value, or marked as "$key" where no default is given.
    /// </summary>
    public static class Localization
    {
        private static string _language = "en";

        /// <summary>
        /// Two-letter code of the language the texts are read in; setting it also sets the UI culture
        /// of the thread (Utils.Culture.ResetCurrentCultureToOriginal sets that back).
        /// </summary>
        public static string Language
        {
            get { return _language; }
            set
            {
                _language = string.IsNullOrWhiteSpace(value) ? "en" : value;
                Utils.Culture.SetCurrentUICulture(CultureInfo.GetCultureInfo(_language));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return GetString(Assembly.GetCallingAssembly(), key, null, null, false, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue)
        {
            return GetString(Assembly.GetCallingAssembly(), key, defaultValue, null, false, false);
        }

        /// <summary>
        /// The text of <paramref name="key"/> with '{0}', '{1}'... replaced by <paramref name="arguments"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, params object[] arguments)
        {
            return GetString(Assembly.GetCallingAssembly(), key, arguments, null, null, false, false);
        }

        /// <summary>
        /// The text of <paramref name="mlCode"/> in the Mui resources of <paramref name="assembly"/>, in
        /// <paramref name="language"/> (null: the current Language).
        /// </summary>
        public static string GetString(Assembly assembly, string mlCode, string defaultValue, string language, bool ignoreCase, bool keepEscapedNewLines)
        {
            var text = MuiResources.Find(assembly, mlCode, CultureInfo.GetCultureInfo(language ?? Language), ignoreCase);
            if (text == null)
            {
                return defaultValue ?? "$" + mlCode;
            }
            return keepEscapedNewLines ? text : text.Replace(@"\n", System.Environment.NewLine);
        }

        /// <summary>
        /// The text of <paramref name="name"/> with '{0}', '{1}'... replaced by <paramref name="arguments"/>.
        /// </summary>
        public static string GetString(Assembly assembly, string name, object[] arguments, string defaultValue, string language, bool ignoreCase, bool keepEscapedNewLines)
        {
            var format = GetString(assembly, name, defaultValue, language, ignoreCase, keepEscapedNewLines);
            return arguments == null || arguments.Length == 0 ? format : string.Format(format, arguments);
        }

        /// <summary>
        /// Sets the text of every control in <paramref name="container"/> (and below) whose name is a key
        /// of the Mui resources; a control whose name no resource holds keeps its text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetControlsText(Control container)
        {
            SetControlsText(Assembly.GetCallingAssembly(), container);
        }

        private static void SetControlsText(Assembly assembly, Control container)
        {
            foreach (Control control in container.Controls)
            {
                var text = MuiResources.Find(assembly, control.Name, CultureInfo.GetCultureInfo(Language), false);
                if (text != null)
                {
                    control.Text = text;
                }
                SetControlsText(assembly, control);
            }
        }
    }
}
