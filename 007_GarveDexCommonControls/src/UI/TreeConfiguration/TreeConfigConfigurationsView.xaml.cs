using System.Windows.Controls;

namespace GarveDex.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configurations bar of a tree configuration window: the configuration list and its commands.
    /// </summary>
    public partial class TreeConfigConfigurationsView : UserControl
    {
        public TreeConfigConfigurationsView()
        {
            InitializeComponent();
        }
    }
}
