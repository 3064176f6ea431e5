/*
 * Builds a WinForms dialog from a dictionary: one input per given key, stacked top to bottom, then
 * OK and Cancel. Only OK copies the inputs back into the very dictionary the caller passed; Cancel
 * leaves it untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarveDex.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Dialog that shows the values of m_params under their keys: a check box for a boolean, a text
    /// box for a number (in the document's display units). OK writes them back into m_params.
    /// </summary>
    public class ParametersForm : Form
    {
        public Dictionary<string, object> m_params;

        private readonly List<Control> _inputs = new List<Control>();

        public ParametersForm(Dictionary<string, object> parameters, params string[] keys)
        {
            m_params = parameters;

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            foreach (var key in keys)
            {
                // A missing key leaves value null, which Convert.ToString turns into an empty
                // string, so that key gets an empty text box.
                m_params.TryGetValue(key, out var value);
                Control input;
                // Any value whose text parses as a boolean, whether a bool or a string such as
                // "false", becomes a check box captioned with its key; every other value gets a
                // label and a text box.
                if (bool.TryParse(Convert.ToString(value), out var check))
                    input = new CheckBox { Name = key, Text = key, Checked = check, AutoSize = true };
                else
                {
                    panel.Controls.Add(new Label { Text = key, AutoSize = true });
                    input = new TextBox { Name = key, Text = Convert.ToString(value), Width = 200 };
                }
                _inputs.Add(input);
                panel.Controls.Add(input);
            }

            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (sender, e) => Save();
            panel.Controls.Add(ok);
            panel.Controls.Add(cancel);

            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void Save()
        {
            // Each input's Name is its key. Check boxes write back a bool and text boxes a string,
            // so a number passed in comes back as text, e.g. 3 as "3".
            foreach (var input in _inputs)
                m_params[input.Name] = input is CheckBox box ? box.Checked : input.Text;
        }
    }
}
