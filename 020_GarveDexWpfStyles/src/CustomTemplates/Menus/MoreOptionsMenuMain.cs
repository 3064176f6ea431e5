using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.CustomTemplates.Menus
{
    /// <summary>
    /// The "more options" part of a configurations bar, holding its menu buttons.
    /// </summary>
    public class MoreOptionsMenuMain : ContentControl
    {
    }
}
