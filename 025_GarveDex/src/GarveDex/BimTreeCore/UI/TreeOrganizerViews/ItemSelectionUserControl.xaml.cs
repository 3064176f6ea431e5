using System.Windows.Controls;

namespace GarveDex.BimTreeCore.UI.TreeOrganizerViews
{
    /// <summary>
    /// The items to choose from, with a filter box.
    /// </summary>
    public partial class ItemSelectionUserControl : UserControl
    {
        public ItemSelectionUserControl()
        {
            InitializeComponent();
        }
    }
}
