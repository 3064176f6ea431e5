/*
 * Builds a fixed dialog in code: a label with the category and element count, a configuration
 * list, an optional write-to parameter list, and buttons closing with OK, Yes or Cancel.
 * SetConfigurations fills the list, and SetWriteToParameterProvider shows the second list. Every
 * close runs ApplyChoice, which sets SelectedConfiguration and the parameter the marks go to. For
 * the form's own configuration it also applies NumberingType and setSortByLines, so callers must
 * set those before the dialog closes.
 */
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.BimCore.ExtensionMethods;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.Repository.Common;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.ElementExtentions;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Forms
{
    /// <summary>
    /// Sorting and marking of a category's elements: the user chooses a configuration (and the parameter the
    /// marks go to), then numbers the elements (OK) or selects those the configuration takes (Yes).
    /// </summary>
    public class FormSortMark : Form
    {
        /// <summary>
        /// Used on close to drop configuration parameters the elements lack.
        /// </summary>
        private readonly SMParameters _parameters;
        /// <summary>
        /// Holds the reference given; the constructor never assigns the ref parameter.
        /// </summary>
        private readonly SMConfig _configuration;
        /// <summary>
        /// Kept index-aligned with comboConfigurations' items.
        /// </summary>
        private List<DeserializedObjectFromFile<SMConfig>> _configurations = new List<DeserializedObjectFromFile<SMConfig>>();
        private ISimpleListSelectionProvider<IParamInfo> _writeToParameterProvider;

        private readonly ComboBox comboConfigurations = new ComboBox { Name = "comboConfigurations", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 36), Width = 360 };
        /// <summary>
        /// Hidden until a provider is set.
        /// </summary>
        private readonly ComboBox comboWriteToParameter = new ComboBox { Name = "comboWriteToParameter", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 66), Width = 360, Visible = false };
        private readonly Button buttonNumber = new Button { Name = "buttonNumber", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 100) };
        /// <summary>
        /// In a modal dialog, clicking a button with a DialogResult closes the form with that
        /// result; Yes asks for selection instead of numbering.
        /// </summary>
        private readonly Button buttonSelect = new Button { Name = "buttonSelect", Text = "Select", DialogResult = DialogResult.Yes, Location = new Point(212, 100) };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(292, 100) };

        public FormSortMark(DocumentContainer docH, SMParameters parameters, ref SMConfig configuration, bool allElements, int elementsCount, Category category)
        {
            _parameters = parameters;
            _configuration = configuration;
            Text = category?.Name;
            ClientSize = new Size(384, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            var labelElements = new Label { Name = "labelElements", Text = $"{category?.Name}: {elementsCount}", Location = new Point(12, 12), AutoSize = true };
            Controls.AddRange(new Control[] { labelElements, comboConfigurations, comboWriteToParameter, buttonNumber, buttonSelect, buttonCancel });
            AcceptButton = buttonNumber;
            CancelButton = buttonCancel;
            // Runs on every close, including Cancel and the title bar, so SelectedConfiguration is
            // set and the chosen configuration changed even when cancelled.
            FormClosing += (s, e) => ApplyChoice();
        }

        /// <summary>
        /// Only applied when the chosen configuration is the one the form was opened with.
        /// </summary>
        public SMNumberingType NumberingType { get; set; }

        public SMPredefinedParameters PredefinedParameters { get; set; }

        public bool setSortByLines;

        /// <summary>
        /// The configuration chosen, fitted to the parameters the elements have.
        /// </summary>
        public DeserializedObjectFromFile<SMConfig> SelectedConfiguration { get; private set; }

        public FormSortMark SetWriteToParameterProvider(ISimpleListSelectionProvider<IParamInfo> writeToParameterProvider)
        {
            _writeToParameterProvider = writeToParameterProvider;
            comboWriteToParameter.DataSource = writeToParameterProvider?.AvailableItems;
            comboWriteToParameter.DisplayMember = "Name";
            // A null provider clears and hides the list; items show their Name.
            comboWriteToParameter.Visible = writeToParameterProvider != null;
            return this;
        }

        /// <summary>
        /// Offers the configurations, the one given chosen; the empty configuration stands for the one the form was
        /// opened with.
        /// </summary>
        public void SetConfigurations(List<DeserializedObjectFromFile<SMConfig>> configurations, DeserializedObjectFromFile<SMConfig> selected)
        {
            // The placeholder becomes a new wrapper of the form's configuration, keeping its
            // FileRep. Because Select keeps order, positions still match the given list.
            _configurations = configurations.Select(x => x.Item.ConfigurationGUID == SMConfigRepository.EmptyConfigurationGuid
                ? new DeserializedObjectFromFile<SMConfig>(_configuration) { FileRep = x.FileRep } : x).ToList();
            comboConfigurations.Items.Clear();
            comboConfigurations.Items.AddRange(_configurations.Select(x => (object)(x.Item.ConfigurationName ?? "")).ToArray());
            // Looked up in the given list, since the placeholder was replaced by a new object; a
            // selected placeholder at 0 picks the new wrapper at 0.
            int index = selected == null ? -1 : configurations.IndexOf(selected);
            // A missing or null selection falls back to the first entry, or to none when the list
            // is empty.
            comboConfigurations.SelectedIndex = index >= 0 ? index : _configurations.Count > 0 ? 0 : -1;
        }

        private void ApplyChoice()
        {
            int index = comboConfigurations.SelectedIndex;
            // With nothing chosen, the form's own configuration is used.
            SelectedConfiguration = index >= 0 ? _configurations[index] : new DeserializedObjectFromFile<SMConfig>(_configuration);
            var config = SelectedConfiguration.Item;
            // Calculated entries and entries without a parameter are skipped, and the
            // configuration's own parameter is used instead.
            if (comboWriteToParameter.SelectedItem is GarveDex.Common.Model.DisplayModel<IParamInfo> item
                && item.Value.Source != ParameterSource.Calculated && item.Value.P != null)
            {
                // The source follows the chosen parameter: type or instance.
                config.ConfigurationParameter = SMParameter.FromParameter(item.Value.P,
                    item.Value.IsType() ? SMParameter.ParameterSource.type : SMParameter.ParameterSource.instance);
                config.PredefinedParameters.ParameterSortMark = config.ConfigurationParameter;
            }
            else if (config.ConfigurationParameter != null)
            {
                config.PredefinedParameters.ParameterSortMark = config.ConfigurationParameter;
            }
            // Reference comparison: true for the wrapper made from the placeholder and for the
            // fallback.
            if (config == _configuration)
            {
                config.NumberingType = NumberingType;
                config.SetSortByLines(setSortByLines);
            }
            config.FixAndRemoveNonAvailableParams(_parameters);
        }
    }
}
