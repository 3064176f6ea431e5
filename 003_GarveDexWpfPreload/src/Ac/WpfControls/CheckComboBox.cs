using System.Windows.Controls;

namespace Ac.WpfControls
{
    /// <summary>
    /// A combo box whose items are checked, among the controls made once before a window's XAML names them.
    /// </summary>
    public class CheckComboBox : ComboBox
    {
    }
}
