using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarveDex.CommonControls.UI.HtmlRichTextBoxWindow
{
    /// <summary>
    /// Shows the notes text of its data context (its Image property, where the library dialog keeps the notes of
    /// the product's families), read only.
    /// </summary>
    public class RichTextBoxWindow : Window
    {
        public RichTextBoxWindow()
        {
            Width = 600;
            Height = 450;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var text = new TextBox
            {
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            text.SetBinding(TextBox.TextProperty, new Binding("Image") { Mode = BindingMode.OneWay });
            Content = text;
        }
    }
}
