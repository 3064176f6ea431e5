using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.CustomTemplates.Checkbox
{
    /// <summary>
    /// A check box shown as an on/off switch.
    /// </summary>
    public class ToggleCheckbox : CheckBox
    {
    }
}
