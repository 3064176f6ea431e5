namespace GarveDex.Wpf.Common
{
    /// <summary>
    /// Created before a window is built, so that the converters and helpers its XAML names are loaded. They are part of this
    /// program's assembly, so creating it is all it takes.
    /// </summary>
    public class Preload
    {
    }
}
