namespace GarveDex.Wpf.Controls
{
    /// <summary>
    /// Created before a window is built, so that the controls its XAML names are loaded. They are part of this
    /// program's assembly, so creating it is all it takes.
    /// </summary>
    public class Preload
    {
    }
}
