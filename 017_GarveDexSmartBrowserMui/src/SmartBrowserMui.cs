namespace GarveDex.SmartBrowser.Mui
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// SmartBrowser.Mui gives access to the language resources of the application.
    /// </summary>
    public static class SmartBrowserMui
    {
        /// <summary>
        /// Use this method to get effect of satellite .mui assembly for different language versions
        /// with the advantage of using text/string set as default text.
        /// </summary>
        /// <param name="mlCode">This name is used as an argument of 'Ac.Mui.Localization.GetString' method.
        /// It can be any string but preferably meaningful.</param>
        /// <param name="defaultValue">Text is used as default when any .mui file is not part of an application.</param>
        /// <returns>Localized text from a .mui file or the default text if any .mui file is not part of an application
        /// or a current culture is not supported by any .mui file.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "")
        {
            return Ac.Mui.Localization.GetString(Assembly.GetExecutingAssembly(), mlCode, defaultValue, (string)null, false, false);
        }
        /// <summary>
        /// It gets a formatted text from a Mui resource file using specified format and arguments.
        /// </summary>
        /// <param name="name">Name of formatted text stored in a current Mui resource file.</param>
        /// <param name="arguments">Array of actual argument values. Values are mapped to '{0}', '{1}',
        /// '{2}'... markers in the formatted text.</param>
        /// <returns>It returns a formatted text corresponding with a current language.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string name, object[] arguments)
        {
            return Ac.Mui.Localization.GetString(Assembly.GetCallingAssembly(), name, arguments, (string)null, (string)null, false, false);
        }
        /// <summary>
        /// It sets a translated text to Control.Text property of all matching controls.
        /// </summary>
        /// <param name="container">A container having specified types of controls on all childs.</param>
        public static void SetControlsText(Control container)
        {
            Ac.Mui.Localization.SetControlsText(container);
        }
    }
}
