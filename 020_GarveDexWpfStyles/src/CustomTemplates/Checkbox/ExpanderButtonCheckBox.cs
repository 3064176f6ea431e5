/*
 * Keeps a check box's checked state and its IsExpanded property in step, so a template or binding
 * can drive either one; IsExpanded binds two-way by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Wpf.Styles.CustomTemplates.Checkbox
{
    /// <summary>
    /// A check box shown as the button of an expander: checking it expands the part it heads.
    /// </summary>
    public class ExpanderButtonCheckBox : CheckBox
    {
        /// <summary>
        /// Setting IsExpanded sets IsChecked, and the OnChecked or OnUnchecked override then writes
        /// the same value back, which raises no further change, so the two settle without looping.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(ExpanderButtonCheckBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ExpanderButtonCheckBox)d).IsChecked = (bool)e.NewValue));

        /// <summary>
        /// ButtonText defaults to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register(
            nameof(ButtonText), typeof(string), typeof(ExpanderButtonCheckBox), new PropertyMetadata(string.Empty));

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        /// <summary>
        /// An indeterminate state leaves IsExpanded as it was.
        /// </summary>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsExpanded = true;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsExpanded = false;
        }
    }
}
