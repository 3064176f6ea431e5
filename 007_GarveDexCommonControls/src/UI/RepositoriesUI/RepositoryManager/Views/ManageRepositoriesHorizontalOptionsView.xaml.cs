using System.Windows.Controls;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// The bar over a configuration window: the stored configurations and the commands that save them.
    /// </summary>
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            InitializeComponent();
        }
    }
}
