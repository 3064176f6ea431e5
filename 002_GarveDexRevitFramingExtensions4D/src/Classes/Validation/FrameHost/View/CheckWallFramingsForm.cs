using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// The window of the frames' check (cCheckWallFramings): the framed hosts whose frame no longer fits the host, a
    /// frame's layer being gone from the host type or changed (its index, function or width), one row a frame. It stays
    /// open beside the model and is refreshed after framing.
    /// </summary>
    public class CheckWallFramingsForm : Form
    {
        private static CheckWallFramingsForm _open;
        private readonly Document _doc;
        private readonly ListView _rows = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

        private CheckWallFramingsForm(Document doc)
        {
            _doc = doc;
            Text = FramingLocalizationUtils.GetString("cCheckWallFramings");
            Width = 700;
            Height = 400;
            foreach (var column in new[] { "Id", "Name", "Category", "Message" })
                _rows.Columns.Add(column, column == "Message" ? 350 : 100);
            Controls.Add(_rows);
            if (doc != null)
                Fill();
        }

        /// <summary>The frames of the document's framed hosts that no longer fit their host.</summary>
        public static List<IValidationResultBase> Check(Document doc)
        {
            var results = new List<IValidationResultBase>();
            foreach (var host in new FilteredElementCollector(doc).OfClass(typeof(HostObject)).OfType<HostObject>())
            {
                var layers = HostObjectUtilities.GetHostObjectType(host)?.GetCompoundStructure()?.GetLayers();
                foreach (var frame in TotalFrameUtils.GetTotalFramesFromElement(host))
                {
                    var index = frame.LayerInfo?.MainLayer?.LayerIndex ?? -1;
                    if (layers == null || index < 0 || index >= layers.Count ||
                        !frame.LayerInfo.MainLayer.EqualsTo(new CompoundStructureLayerInfo { Layer = layers[index], LayerIndex = index }))
                    {
                        results.Add(new FrameHostValidationResult
                        {
                            Element = host,
                            Category = host.Category?.Name,
                            Message = FramingLocalizationUtils.GetString("messageFrameHostStructureChanged")
                        });
                    }
                }
            }

            return results;
        }

        /// <summary>Shows the window with the document's check, in place of one open already.</summary>
        public static void ShowCheck(Document doc)
        {
            _open?.Close();
            _open = new CheckWallFramingsForm(doc);
            _open.Show();
        }

        /// <summary>Checks the document again where the window is open on it.</summary>
        public static void RefreshWallframingsForm(Document doc)
        {
            if (_open != null && !_open.IsDisposed && _open._doc == doc)
                _open.Fill();
        }

        private void Fill()
        {
            _rows.Items.Clear();
            foreach (var result in Check(_doc))
                _rows.Items.Add(new ListViewItem(new[] { result.ElementId, result.ElementName, result.Category, result.Message }) { Tag = result });
        }

        /// <summary>
        /// The same list as a dialog of the rows a command offers, under its caption: OK gives the row picked; Cancel,
        /// or no row picked, gives null.
        /// </summary>
        public static IValidationResultBase Pick(string caption, IEnumerable<IValidationResultBase> rows)
        {
            using (var form = new CheckWallFramingsForm(null) { Text = caption })
            {
                foreach (var row in rows)
                    form._rows.Items.Add(new ListViewItem(new[] { row.ElementId, row.ElementName, row.Category, row.Message }) { Tag = row });
                form._rows.MultiSelect = false;
                var ok = new Button { Text = Ac.Mui.Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? form._rows.SelectedItems.Cast<ListViewItem>().FirstOrDefault()?.Tag as IValidationResultBase : null;
            }
        }
    }
}
