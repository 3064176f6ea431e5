using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The nodes of a tree configuration window, built over the configuration it edits.
    /// </summary>
    public class TreeWindowVM : BindableBase
    {
        public TreeWindowVM(object data)
        {
            Data = data;
        }

        public object Data { get; set; }

        public ObservableCollectionEx<TreeViewNodeProvider> TreeNodes { get; set; } = new ObservableCollectionEx<TreeViewNodeProvider>();
    }
}
