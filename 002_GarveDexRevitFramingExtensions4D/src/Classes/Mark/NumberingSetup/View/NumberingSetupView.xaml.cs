using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;
using GarveDex.Common.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    /// <summary>
    /// The numbering setup window (DataContext: NumberingSetupConfigurationVm): a sort and mark configuration row for
    /// each group of elements, the sortings, and where the sort and mark configurations are kept.
    /// </summary>
    public partial class NumberingSetupView : Window
    {
        public NumberingSetupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the saved numbering setup, each group with a row at least and every sorting listed, and saves it on OK.
        /// </summary>
        public static Result ShowSetup(UIApplication uiApp, string title)
        {
            var setup = NumberingSetupRepository.Load();
            foreach (var group in new[] { setup.SortStrFamings, setup.SortStrConnections, setup.SortFrameHosts, setup.SortParts }.Where(g => g.Items.Count == 0))
            {
                group.Items.Add(new PersistableConfigurationSelectItemModel { Item = DisplayModel.GetNone() });
            }
            foreach (var type in System.Enum.GetValues(typeof(SortAndNumberingType)).Cast<SortAndNumberingType>().Where(t => setup.SortAndNumbering.Items.All(x => x.Item != t)))
            {
                setup.SortAndNumbering.Items.Add(new MultiSelectSortNumberItemModel { Item = type });
            }
            var view = new NumberingSetupView { DataContext = new NumberingSetupConfigurationVm(setup, uiApp, new EventAggregator()), Title = title };
            if (view.ShowDialog() != true)
                return Result.Cancelled;
            NumberingSetupRepository.Save(setup);
            return Result.Succeeded;
        }

        private void HandleOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
