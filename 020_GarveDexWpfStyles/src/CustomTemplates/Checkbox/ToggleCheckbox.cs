using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.CustomTemplates.Checkbox
{
    /// <summary>
    /// A check box shown as an on/off switch.
    /// </summary>
    public class ToggleCheckbox : CheckBox
    {
        /// <summary>
        /// Alignment of the caption's text (inherited by the text block that shows the content).
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = TextBlock.TextAlignmentProperty.AddOwner(typeof(ToggleCheckbox));

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
    }
}
