using System.Windows;

namespace GarveDex.Wpf.Styles
{
    /// <summary>
    /// Created before a window is built: puts the common styles and the current theme into the application's
    /// resources, once, so that the windows' XAML and FindResource find them. A host such as Revit has no WPF
    /// application of its own, so one is created to hold them.
    /// </summary>
    public class WpfStylesPreload
    {
        public WpfStylesPreload()
        {
            Application application = Application.Current ?? new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            var merged = application.Resources.MergedDictionaries;
            if (!merged.Contains(Theme.Common.Resources))
            {
                merged.Add(Theme.Common.Resources);
                merged.Add(Theme.Current.Resources);
            }
        }
    }
}
