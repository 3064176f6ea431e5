/*
 * Code-behind for a modal dialog that shows a ConfigSelectionVm. The caller builds it with the
 * view-model, shows it as a dialog, then reads DialogResult and Vm: OK sets true, Cancel sets
 * false, and both close the window.
 */
using GarveDex.Wpf.Preload;

using Microsoft.Xaml.Behaviors.Layout;

using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Interaction logic for ConfigSelectionWindow.xaml
    /// </summary>
    public partial class ConfigSelectionWindow : Window
    {
        public ConfigSelectionVm Vm { get; }
        private ConfigSelectionWindow()
        {
            // Preloader.Load runs before InitializeComponent, so what it loads is in place when
            // the XAML is parsed.
            Preloader.Load();
            InitializeComponent();
        }

        public ConfigSelectionWindow(ConfigSelectionVm vm) : this()
        {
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
