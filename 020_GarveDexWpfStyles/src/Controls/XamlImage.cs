using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.Controls
{
    /// <summary>
    /// An icon drawn in XAML: its template is one of the theme's icon resources (Icon_...), set by resource reference.
    /// </summary>
    public class XamlImage : Control
    {
    }
}
