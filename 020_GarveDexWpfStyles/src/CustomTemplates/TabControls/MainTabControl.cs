using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.CustomTemplates.TabControls
{
    /// <summary>
    /// The tab control of the configuration windows.
    /// </summary>
    public class MainTabControl : TabControl
    {
    }
}
