/*
 * A WinForms dialog that sets the tag type of each view of each tagging rule. Picking a
 * configuration in the combo box runs ShowRules, which first writes the grid's choices back into
 * the TaggingDetails of the rows shown and then rebuilds the grid for the new configuration; OK
 * writes back the rows on screen. Choices go into the configuration objects as soon as another
 * configuration is picked, so Cancel leaves those earlier writes in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.SmartTags.ConfigWindows
{
    /// <summary>
    /// The smart tags panel in its plainest form: the tagging configurations in a box, the one chosen's rules in a
    /// grid, a row a rule and view, each with the tag type it tags with ("none" first). OK writes the types chosen
    /// into the rules (each configuration as it was last shown).
    /// </summary>
    public class SmartTagsPanel : Form
    {
        private readonly ComboBox _configurations = new ComboBox { Name = "configurations", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly DataGridView _rules = new DataGridView
        {
            Name = "rules", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly Func<long, List<GuidAndName>> _tagTypes;
        /// <summary>
        /// _shown[i] is the TaggingDetails behind grid row i; ShowRules fills both in the same
        /// order, and WriteBack relies on that pairing.
        /// </summary>
        private readonly List<TaggingDetails> _shown = new List<TaggingDetails>();

        public SmartTagsPanel(List<TaggingConfiguration> configurations, Func<long, List<GuidAndName>> tagTypes, string title)
        {
            _tagTypes = tagTypes;
            Text = title;
            Width = 700;
            Height = 500;
            StartPosition = FormStartPosition.CenterScreen;
            _rules.Columns.Add(new DataGridViewTextBoxColumn { Name = "rule", HeaderText = "Rule", ReadOnly = true });
            _rules.Columns.Add(new DataGridViewTextBoxColumn { Name = "view", HeaderText = "View", ReadOnly = true });
            // Cells show the Name of a GuidAndName and hold its GUID string as their value.
            _rules.Columns.Add(new DataGridViewComboBoxColumn { Name = "tagType", HeaderText = "Tag type", DisplayMember = nameof(GuidAndName.Name), ValueMember = nameof(GuidAndName.GUID) });

            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (sender, e) => WriteBack();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // WinForms lays out controls added later first, so adding the Fill grid first lets it
            // take the space left by the Top box and the Bottom buttons.
            Controls.Add(_rules);
            Controls.Add(_configurations);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            _configurations.DisplayMember = nameof(TaggingConfiguration.Name);
            _configurations.SelectedIndexChanged += (sender, e) => ShowRules(_configurations.SelectedItem as TaggingConfiguration);
            // This is set after the handler is attached: binding selects the first configuration
            // and raises SelectedIndexChanged while _shown is still empty; with an empty list
            // SelectedItem is null and the grid stays empty.
            _configurations.DataSource = configurations;
        }

        /// <summary>A row for each view of each rule of the configuration, its tag type chosen.</summary>
        private void ShowRules(TaggingConfiguration configuration)
        {
            WriteBack();
            _rules.Rows.Clear();
            _shown.Clear();
            foreach (var rule in configuration?.TaggingRules ?? new List<TaggingRule>())
            {
                // Each rule gets its own list, shared by the cells of its rows, with the "-1" none
                // entry ahead of the types for the rule's Category.
                var types = new List<GuidAndName> { new GuidAndName("-1", Ac.Mui.Localization.GetString("cNone")) }.Concat(_tagTypes(rule.Category)).ToList();
                foreach (var details in rule.TaggingDetails ?? new TaggingDetails[0])
                {
                    var row = _rules.Rows[_rules.Rows.Add(rule.DisplayName, details.ViewType.ToString())];
                    var cell = (DataGridViewComboBoxCell)row.Cells["tagType"];
                    cell.DataSource = types;
                    // A stored GUID that is not in the list shows as none ("-1"), since a combo
                    // cell value outside its items would raise a grid DataError.
                    cell.Value = types.Any(x => x.GUID == details.TaggingTemplate.TaggingGUID.GUID) ? details.TaggingTemplate.TaggingGUID.GUID : "-1";
                    _shown.Add(details);
                }
            }
        }

        /// <summary>The tag types of the rows shown go into their rules' views.</summary>
        private void WriteBack()
        {
            for (var i = 0; i < _shown.Count && i < _rules.Rows.Count; i++)
            {
                var cell = (DataGridViewComboBoxCell)_rules.Rows[i].Cells["tagType"];
                // The cell's GUID is matched in the cell's own list; choosing none writes the "-1"
                // entry into the rule, and only an unmatched value leaves the details unchanged.
                var chosen = ((List<GuidAndName>)cell.DataSource).FirstOrDefault(x => x.GUID == cell.Value as string);
                if (chosen != null)
                    _shown[i].TaggingTemplate.TaggingGUID = new GuidAndName(chosen.GUID, chosen.Name);
            }
        }
    }
}
