namespace GarveDex.Wpf.Extensions.Enums
{
    /// <summary>
    /// Whether a view works in the background (Busy, its content covered) or takes input (Active).
    /// </summary>
    public enum UiState
    {
        Active,
        Busy,
    }
}
