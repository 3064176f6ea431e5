using System.Windows;
using System.Windows.Controls.Primitives;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The button that shows and hides the host link settings beside a configuration window: pressed, it is expanded.
    /// </summary>
    public class HostLinkButton : ToggleButton
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(HostLinkButton), new PropertyMetadata(false));

        public HostLinkButton()
        {
            Content = Localization.GetString("cWallLink");
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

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
