/*
 * Code-behind for a user control exposing a text and a checked flag as dependency properties,
 * defaulting to empty and false.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Wpf.Controls.Components;
public partial class ToggleCheckboxWithBorder : UserControl
{
    public ToggleCheckboxWithBorder()
    {
        InitializeComponent();
    }

    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(ToggleCheckboxWithBorder),
            new PropertyMetadata(string.Empty));

    public bool IsChecked
    {
        get { return (bool)GetValue(IsCheckedProperty); }
        set { SetValue(IsCheckedProperty, value); }
    }

    /// <summary>
    /// AffectsRender makes each change of IsChecked invalidate the control's rendering; the flag is
    /// not registered to bind two-way by default.
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty =
        DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToggleCheckboxWithBorder),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.AffectsRender));
}
