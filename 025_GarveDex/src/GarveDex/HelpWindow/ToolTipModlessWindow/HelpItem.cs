namespace GarveDex.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// An item of help shown beside a window, among the types the preloader loads before XAML names them.
    /// </summary>
    public class HelpItem
    {
    }
}
