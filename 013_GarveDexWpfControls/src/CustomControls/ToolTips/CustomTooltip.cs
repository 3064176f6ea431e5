namespace GarveDex.Wpf.Controls.CustomControls.ToolTips;

/// <summary>
/// The tooltip of a menu button: a title over a longer description.
/// </summary>
public class CustomTooltip
{
    public CustomTooltip(string title, string description)
    {
        Title = title;
        Description = description;
    }

    public string Title { get; }

    public string Description { get; }
}
