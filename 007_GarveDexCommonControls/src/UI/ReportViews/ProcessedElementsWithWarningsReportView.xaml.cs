/*
 * Code-behind of the report window: constructing it loads the layout declared in its XAML, and
 * nothing more.
 */
using System.Windows;

namespace GarveDex.CommonControls.UI.ReportViews
{
    /// <summary>
    /// Shows a ProcessedElementsWithWarningsReportViewModel.
    /// </summary>
    public partial class ProcessedElementsWithWarningsReportView : Window
    {
        public ProcessedElementsWithWarningsReportView()
        {
            InitializeComponent();
        }
    }
}
