/*
 * Shows the stored tool settings in a two-column grid, one row for each leaf rule parameter, and
 * writes the edits back when OK is pressed. ShowDefaultOptions loads the settings, builds wood
 * rule parameters through InstanceToolSettingsVM, and flattens nested groups with Leaves before
 * opening the dialog. On OK, each row's text goes into the rule parameter kept in its Tag. The
 * view model then copies the values into the settings, which are persisted and applied to static
 * fields. Closing without OK returns Cancelled before any value is written back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The tool's default options (cWPFDefaultOptions): the stored tool settings (<see cref="ToolSettings.GetConfig"/>)
    /// as the configuration dialog's tool settings tab gives them (<see cref="InstanceToolSettingsVM"/>), one row an
    /// option; OK writes the values back, stores the settings and puts them in force.
    /// </summary>
    public class DefaultOptionsForm : Form
    {
        /// <summary>
        /// With adding rows turned off, every row comes from an option and carries its rule
        /// parameter in Tag, which the OK loop casts.
        /// </summary>
        private readonly DataGridView _rows = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };

        private DefaultOptionsForm(IEnumerable<RuleParameterExtended> options)
        {
            Text = FramingLocalizationUtils.GetString("cWPFDefaultOptions");
            Width = 600;
            Height = 700;
            _rows.Columns.Add("Caption", "");
            _rows.Columns.Add("Value", "");
            // Only the value column can be edited.
            _rows.Columns[0].ReadOnly = true;
            foreach (var option in options)
                _rows.Rows[_rows.Rows.Add(option.Caption ?? option.Name, option.ValueString)].Tag = option;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_rows);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public static Result ShowDefaultOptions(Document doc)
        {
            var settings = ToolSettings.GetConfig(null);
            var vm = new InstanceToolSettingsVM(settings, ConfigurationType.Wood);
            vm.CreateRuleParameters(doc, StructuralMaterialType.Wood);
            using (var form = new DefaultOptionsForm(Leaves(vm.RuleParameters)))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return Result.Cancelled;
                // The grid is read before the using block disposes the form.
                foreach (DataGridViewRow row in form._rows.Rows)
                    ((RuleParameterExtended)row.Tag).ValueString = row.Cells[1].Value as string;
            }

            // The settings must be updated before Persist and SetSettingsToStaticFields, or the
            // old values would be stored and applied.
            vm.UpdateFromRuleParameters(doc);
            settings.Persist();
            settings.SetSettingsToStaticFields(doc);
            return Result.Succeeded;
        }

        /// <summary>The options of the tab, those of its groups' rows included.</summary>
        private static IEnumerable<RuleParameterExtended> Leaves(IEnumerable<RuleParameterExtended> options) =>
            options.SelectMany(x => x.ValueObject is IEnumerable<RuleParameterExtended> rows ? Leaves(rows) : new[] { x });
    }
}
