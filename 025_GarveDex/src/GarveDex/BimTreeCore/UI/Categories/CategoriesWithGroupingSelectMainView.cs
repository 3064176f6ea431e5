/*
 * Builds the category choice window in code: a list over the view model's Categories above an OK
 * button. Rows start unselected whatever IsSelected holds. On OK, the list selection overwrites
 * the flags.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarveDex.BimTreeCore.Models.Categories;

namespace GarveDex.BimTreeCore.UI.Categories
{
    /// <summary>
    /// The window that offers the categories of its view model; OK chooses those selected in the list.
    /// </summary>
    public class CategoriesWithGroupingSelectMainView : Window
    {
        public CategoriesWithGroupingSelectMainView(CategoriesSelectionWithGroupingViewModel viewModel)
        {
            DataContext = viewModel;
            Width = 360;
            Height = 480;
            // Categories builds a new filtered list on each read, so the visibility flags and
            // OnlyOneCategory count only as they stand now.
            var list = new ListBox
            {
                ItemsSource = viewModel.Categories,
                DisplayMemberPath = "Name",
                SelectionMode = viewModel.OnlyOneCategory ? SelectionMode.Single : SelectionMode.Extended
            };
            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(4) };
            ok.Click += (s, e) =>
            {
                // FindAll copies references, so this new list holds the same items the ListBox
                // shows and Contains matches them.
                viewModel.Categories.ForEach(x => x.IsSelected = list.SelectedItems.Contains(x));
                // True needs at least one choice; setting either value closes a window opened with
                // ShowDialog.
                DialogResult = viewModel.SelectedCategories.Any();
            };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            // The list is added last, so it fills the space left above the button.
            panel.Children.Add(list);
            Content = panel;
        }
    }
}
