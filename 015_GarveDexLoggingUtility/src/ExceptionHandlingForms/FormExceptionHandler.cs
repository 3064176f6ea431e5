/*
 * A dialog that shows an exception's ToString in a read-only text box; the three-argument
 * constructor runs the first one, then replaces the title and label.
 */
using System;

namespace GarveDex.LoggingUtility.ExceptionHandlingForms
{
    internal partial class FormExceptionHandler : System.Windows.Forms.Form
    {
        public FormExceptionHandler(Exception ex)
        {
            InitializeComponent();
            this.TextBoxException.Text = ex.ToString();
        }

        public FormExceptionHandler(Exception ex, string text, string caption)
            : this(ex)
        {
            this.Text = caption;
            this.LabelText.Text = text;
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
