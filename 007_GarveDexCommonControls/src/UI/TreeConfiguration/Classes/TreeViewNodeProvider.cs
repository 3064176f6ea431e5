using System.Linq;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the list of a tree configuration window: selecting it shows its tabs.
    /// </summary>
    public class TreeViewNodeProvider : BindableBase
    {
        public TreeViewNodeProvider(string displayName, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string tag = null)
        {
            DisplayName = displayName;
            TabsProvider = tabsProvider;
            TAG = tag;
        }

        public string DisplayName { get; set; }

        public string TAG { get; set; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; set; }

        public object Data { get; set; }

        public object VisibilitySettings { get; set; }

        public bool IsVisible { get; set; } = true;

        public string ImageResourceName { get; set; }

        /// <summary>
        /// The short name of the node in the usage events.
        /// </summary>
        public string TelemetryName { get; set; }

        /// <summary>
        /// The tabs the node's vertical list shows: its visible tabs, as SetVerticalListViewItems left them.
        /// </summary>
        public ObservableCollectionEx<ITreeViewTabProvider> VerticalListViewItems { get; } = new ObservableCollectionEx<ITreeViewTabProvider>();

        public void SetVerticalListViewItems()
        {
            VerticalListViewItems.Clear();
            VerticalListViewItems.AddRange(TabsProvider.Where(x => x != null && x.IsVisible));
        }
    }
}
