/*
 * Modal WPF dialog bound to a ValidationActionSelectionDialogVM that offers an OK action and a
 * secondary action. Both buttons set DialogResult to true, so the caller tells them apart through
 * the view model's IsSecondaryActionInvoked flag.
 */
using System.Windows;
using System.Windows.Controls;
using GarveDex.Wpf.Extensions;
using Window = System.Windows.Window;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services
{
    /// <summary>
    ///     Interaction logic for ValidationActionSelectionDialog.xaml
    /// </summary>
    public partial class ValidationActionSelectionDialog : Window
    {
        private ValidationActionSelectionDialogVM _vm = null;

        /// <summary>
        /// Private, so outside code must go through the view model constructor; OnLoaded reads _vm
        /// and relies on it being set.
        /// </summary>
        private ValidationActionSelectionDialog()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public ValidationActionSelectionDialog(ValidationActionSelectionDialogVM vm) : this()
        {
            _vm = vm;
            DataContext = vm;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Fits the height to content, then centers on the parent's bounds only when all four
            // are set; any missing value leaves the default position.
            SizeToContent = SizeToContent.Height;

            if (!_vm.ParentWindowRight.HasValue)
            {
                return;
            }

            if (!_vm.ParentWindowLeft.HasValue)
            {
                return;
            }

            if (!_vm.ParentWindowBottom.HasValue)
            {
                return;
            }

            if (!_vm.ParentWindowTop.HasValue)
            {
                return;
            }

            this.CenterWindow(_vm.ParentWindowRight.Value, _vm.ParentWindowLeft.Value, _vm.ParentWindowBottom.Value,
                _vm.ParentWindowTop.Value);
        }

        private void HandleOkClick(object sender, RoutedEventArgs e) => DialogResult = true;

        private void HandleSecondaryActionButtonClick(object sender, RoutedEventArgs e)
        {
            // Set before DialogResult, because setting DialogResult closes a dialog shown with
            // ShowDialog and the caller reads the flag afterwards.
            _vm.IsSecondaryActionInvoked = true;
            DialogResult = true;
        }
    }
}
