using System.Reflection;
using System.Windows;

namespace GarveDex.Wpf.Common.Other
{
    public static partial class WindowUtils
    {
        private static readonly FieldInfo ShowingAsDialog =
            typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Whether the window was opened by ShowDialog, so that it may set DialogResult.
        /// </summary>
        public static bool IsModal(Window window)
        {
            return (bool)(ShowingAsDialog?.GetValue(window) ?? false);
        }
    }
}
