/*
 * Builds a fixed-width dialog in code: a list bound to the DataContext's Items and SelectedItem,
 * and an OK button that closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarveDex.CommonControls.UI.UserProficiencySettings.View
{
    /// <summary>
    /// The window where the user picks a proficiency level (its DataContext a UserProficiencySettingsViewModel).
    /// </summary>
    public class UserProficiencySelectorWindow : Window
    {
        public UserProficiencySelectorWindow()
        {
            Width = 250;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var list = new ListBox { DisplayMemberPath = "Name", Margin = new Thickness(8) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            // Selector.SelectedItem binds two-way by default, so the view model's SelectedItem
            // changes as soon as the user clicks, even if the window is then closed without OK.
            list.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedItem"));
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;
            var panel = new StackPanel();
            panel.Children.Add(list);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
