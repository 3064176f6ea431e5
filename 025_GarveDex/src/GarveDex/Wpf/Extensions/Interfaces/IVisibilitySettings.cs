namespace GarveDex.Wpf.Extensions.Interfaces
{
    /// <summary>
    /// Which parts of a view are shown.
    /// </summary>
    public interface IVisibilitySettings
    {
    }
}
