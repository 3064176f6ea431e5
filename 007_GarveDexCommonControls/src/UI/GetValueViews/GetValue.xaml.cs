using System.Collections.Generic;
using System.Windows;
using Localization = Ac.Mui.Localization;

namespace GarveDex.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Asks the user for one value (a configuration's name): OK closes the dialog with true only for a value that
    /// is not empty and not one of <see cref="ReservedNames"/>.
    /// </summary>
    public partial class GetValue
    {
        public List<string> ReservedNames { get; set; } = new List<string>();

        public GetValue(bool showViewElementChecker)
        {
            InitializeComponent();
            buttonOk.Content = Localization.GetString("buttonOK");
            buttonCancel.Content = Localization.GetString("buttonCancel");
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbValue.Text) || ReservedNames.Contains(tbValue.Text))
            {
                tbValue.Focus();
                return;
            }
            DialogResult = true;
        }
    }
}
