/*
 * Chooses on which side of a text box its icon sits.
 */
namespace GarveDex.Wpf.Controls.CustomControls.TextBoxes;
public enum IconPlacement
{
    Left,
    Right
}
