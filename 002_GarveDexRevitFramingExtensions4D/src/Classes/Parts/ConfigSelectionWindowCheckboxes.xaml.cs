/*
 * Code-behind for a second modal dialog over the same ConfigSelectionVm, with the same flow as
 * ConfigSelectionWindow: construct it with the view-model, show it, then read DialogResult (true
 * for OK, false for Cancel) and the selections on Vm.
 */
using GarveDex.Wpf.Preload;

using Microsoft.Xaml.Behaviors.Layout;

using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Interaction logic for ConfigSelectionWindowCheckboxes.xaml
    /// </summary>
    public partial class ConfigSelectionWindowCheckboxes : Window
    {
        public ConfigSelectionVm Vm { get; }
        private ConfigSelectionWindowCheckboxes()
        {
            Preloader.Load();
            InitializeComponent();
        }

        public ConfigSelectionWindowCheckboxes(ConfigSelectionVm vm) : this()
        {
            // The XAML binds to this DataContext, so edits made in the rows land directly in the
            // caller's view-model.
            DataContext = vm;
            Vm = vm;
        }

        private void HandleCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void HandleOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
