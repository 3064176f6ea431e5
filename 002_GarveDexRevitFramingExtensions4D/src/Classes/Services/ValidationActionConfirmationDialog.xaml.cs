/*
 * Shows the confirmation window bound to its view model, centres it on the parent window's edges
 * once it has loaded, and closes it with a true dialog result on OK.
 */
using System.Windows;
using GarveDex.Wpf.Extensions;
using Window = System.Windows.Window;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services
{
    /// <summary>
    /// Asks the user to confirm the action chosen in the validation dialog.
    /// </summary>
    public partial class ValidationActionConfirmationDialog : Window
    {
        private readonly ValidationActionConfirmationDialogVM _vm;

        public ValidationActionConfirmationDialog(ValidationActionConfirmationDialogVM vm)
        {
            InitializeComponent();
            _vm = vm;
            DataContext = vm;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Centring runs only when all four parent edges are set; with any missing, the window
            // keeps its default placement.
            if (_vm.ParentWindowRight.HasValue && _vm.ParentWindowLeft.HasValue && _vm.ParentWindowBottom.HasValue && _vm.ParentWindowTop.HasValue)
            {
                this.CenterWindow(_vm.ParentWindowRight.Value, _vm.ParentWindowLeft.Value, _vm.ParentWindowBottom.Value, _vm.ParentWindowTop.Value);
            }
        }

        /// <summary>
        /// Setting DialogResult closes a window shown with ShowDialog and reports true to its
        /// caller.
        /// </summary>
        private void HandleOkClick(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
