/*
 * Backs a WPF user control with ten dependency properties that its markup can bind to: an image
 * source and size, a main text, a notification flag with tooltip text, a second text with its own
 * visibility, and visibilities for a vertical and a horizontal menu. The CLR properties are thin
 * wrappers over GetValue and SetValue. Bindings, styles and animations set the dependency
 * properties directly and bypass these wrappers, so logic added to a setter would not run for
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarveDex.Wpf.Controls.Components;
public partial class SideImageWithTextLayout : UserControl
{
    public SideImageWithTextLayout()
    {
        // InitializeComponent loads the paired XAML and must run before any named element of that
        // markup is touched.
        InitializeComponent();
    }

    /// <summary>
    /// Nullable because the registered default is null, so with no source set the getter returns
    /// null.
    /// </summary>
    public ImageSource? ImageSource
    {
        get => GetValue(ImageSourceProperty) as ImageSource;
        set => SetValue(ImageSourceProperty, value);
    }

    public double ImageWidth
    {
        // The unboxing cast relies on the registered default 48.0 being a double; an int literal
        // such as 48 as the default would fail Register's type check.
        get => (double)GetValue(ImageWidthProperty);
        set => SetValue(ImageWidthProperty, value);
    }

    public double ImageHeight
    {
        get => (double)GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }


    public bool ShowNotification
    {
        get => (bool)GetValue(ShowNotificationProperty);
        set => SetValue(ShowNotificationProperty, value);
    }

    public string NotificationToolTipText
    {
        get => (string)GetValue(NotificationToolTipTextProperty);
        set => SetValue(NotificationToolTipTextProperty, value);
    }

    public string TextObsolete
    {
        get => (string)GetValue(TextObsoleteProperty);
        set => SetValue(TextObsoleteProperty, value);
    }
    public Visibility ObsoleteTextVisibility
    {
        get => (Visibility)GetValue(ObsoleteTextVisibilityProperty);
        set => SetValue(ObsoleteTextVisibilityProperty, value);
    }

    public Visibility VisibilityVerticalMenu
    {
        get => (Visibility)GetValue(VisibilityVerticalMenuProperty);
        set => SetValue(VisibilityVerticalMenuProperty, value);
    }

    public Visibility VisibilityHorizontalMenu
    {
        get => (Visibility)GetValue(VisibilityHorizontalMenuProperty);
        set => SetValue(VisibilityHorizontalMenuProperty, value);
    }

    public static readonly DependencyProperty ImageSourceProperty =
        DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(SideImageWithTextLayout),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ImageWidthProperty =
    DependencyProperty.Register("ImageWidth", typeof(double), typeof(SideImageWithTextLayout),
        new PropertyMetadata(48.0));

    public static readonly DependencyProperty ImageHeightProperty =
        DependencyProperty.Register("ImageHeight", typeof(double), typeof(SideImageWithTextLayout),
            new PropertyMetadata(48.0));

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(SideImageWithTextLayout),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Defaults to false; the tooltip text is a separate property and is not cleared when this flag
    /// turns off.
    /// </summary>
    public static readonly DependencyProperty ShowNotificationProperty =
        DependencyProperty.Register("ShowNotification", typeof(bool), typeof(SideImageWithTextLayout),
            new PropertyMetadata(false));

    public static readonly DependencyProperty NotificationToolTipTextProperty =
        DependencyProperty.Register("NotificationToolTipText", typeof(string), typeof(SideImageWithTextLayout),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty TextObsoleteProperty =
        DependencyProperty.Register("TextObsolete", typeof(string), typeof(SideImageWithTextLayout),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Defaults to Collapsed and is independent of TextObsolete, so setting that text alone does
    /// not change this value.
    /// </summary>
    public static readonly DependencyProperty ObsoleteTextVisibilityProperty =
        DependencyProperty.Register("ObsoleteTextVisibility", typeof(Visibility), typeof(SideImageWithTextLayout),
            new PropertyMetadata(Visibility.Collapsed));

    /// <summary>
    /// The two menu visibilities start opposite, vertical Collapsed and horizontal Visible; nothing
    /// here keeps them exclusive, so a caller switching layout sets both.
    /// </summary>
    public static readonly DependencyProperty VisibilityVerticalMenuProperty =
        DependencyProperty.Register("VisibilityVerticalMenu", typeof(Visibility), typeof(SideImageWithTextLayout),
            new PropertyMetadata(Visibility.Collapsed));

    public static readonly DependencyProperty VisibilityHorizontalMenuProperty =
        DependencyProperty.Register("VisibilityHorizontalMenu", typeof(Visibility), typeof(SideImageWithTextLayout),
            new PropertyMetadata(Visibility.Visible));

}
