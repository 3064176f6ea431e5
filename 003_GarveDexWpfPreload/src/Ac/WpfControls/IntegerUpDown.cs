using System.Windows.Controls;

namespace Ac.WpfControls
{
    /// <summary>
    /// A text box for whole numbers, among the controls the preloader loads before XAML names them.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
    }
}
