using System.Windows.Controls;

namespace GarveDex.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// The chosen items, in their order.
    /// </summary>
    public partial class OrderItemsControlView : UserControl
    {
        public OrderItemsControlView()
        {
            InitializeComponent();
        }
    }
}
