using System.Windows;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;

namespace GarveDex.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Builds a tree configuration window under its key and holds the manager of the configurations it shows.
    /// </summary>
    public class TMainWindow2Shower<TVm> where TVm : TreeWindowVM
    {
        /// <summary>
        /// Where a window of the key is open already, that window is brought forward (WasAlreadyOpened).
        /// </summary>
        public TMainWindow2Shower(string guid)
        {
            WasAlreadyOpened = TreeConfigMainWindow.SingletonInstance.TryGetValue(guid, out var open) && open != null;
            Form = new TreeConfigMainWindow(guid);
        }

        public TMainWindow2Shower(string guid, bool ignoreInvisible)
        {
            Form = new TreeConfigMainWindow(guid, ignoreInvisible);
        }

        public TreeConfigMainWindow Form { get; }

        public IGenericConfigManager<TVm> ConfigManager { get; set; }

        public bool WasAlreadyOpened { get; set; }

        public void HideTreeView()
        {
            Form.listBoxColumn.Width = new GridLength(0);
            Form.GridSplitter.Visibility = Visibility.Collapsed;
        }

        public void HideConfigurationControls()
        {
            Form.ConfigurationManagerUi.Visibility = Visibility.Collapsed;
        }
    }
}
