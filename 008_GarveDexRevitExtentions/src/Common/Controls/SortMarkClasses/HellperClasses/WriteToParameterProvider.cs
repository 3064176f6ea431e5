using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.ElementExtentions;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// The parameter the marks of a category's elements are written to, chosen by the user from those of the
    /// parameter type asked for (and the additional ones, "by configuration" and "create a shared parameter").
    /// </summary>
    public class WriteToParameterProvider : ISimpleListSelectionProvider<IParamInfo>
    {
        private readonly List<DisplayModel<IParamInfo>> _parameters;
        private Category _category;
        private ForgeTypeId _parameterType;
        private List<DisplayModel<IParamInfo>> _availableItems;

        public WriteToParameterProvider(DocumentContainer docH, IEnumerable<IBimElement> elements, List<DisplayModel<IParamInfo>> parameters)
        {
            _parameters = parameters ?? new List<DisplayModel<IParamInfo>>();
        }

        public WriteToParameterProvider ForCategory(Category category)
        {
            _category = category;
            return this;
        }

        public WriteToParameterProvider ForParameterType(ForgeTypeId parameterType)
        {
            _parameterType = parameterType;
            _availableItems = null;
            return this;
        }

        public List<DisplayModel<IParamInfo>> AvailableItems => _availableItems ??= _parameters.FindAll(x =>
            x.Value.Source == ParameterSource.Calculated || _parameterType == null || x.Value.Type == _parameterType);

        /// <summary>
        /// Asks the user to choose one of the available parameters; null where the user cancels.
        /// </summary>
        public IParamInfo Provide()
        {
            using (var form = new Form { Text = _category?.Name, Width = 320, Height = 400, StartPosition = FormStartPosition.CenterScreen })
            {
                var list = new ListBox { Name = "listParameters", Dock = DockStyle.Fill, DataSource = AvailableItems, DisplayMember = "Name" };
                var ok = new Button { Name = "buttonOk", Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog() == DialogResult.OK ? (list.SelectedItem as DisplayModel<IParamInfo>)?.Value : null;
            }
        }
    }
}
