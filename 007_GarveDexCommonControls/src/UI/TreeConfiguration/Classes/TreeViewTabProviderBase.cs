using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A tab of a tree configuration window showing Data with the template named by TAG.
    /// </summary>
    public class TreeViewTabProviderBase : BindableBase, ITreeViewTabProvider
    {
        public object Data { get; set; }

        public string DisplayName { get; set; }

        public string TAG { get; set; }

        public bool IsVisible { get; set; } = true;

        public string GroupBoxDisplayName { get; set; }

        public string TabInnerImage { get; set; }

        public string TabOutterImage { get; set; }

        public bool TabOutterImageVisible { get; set; }

        /// <summary>
        /// The short name of the tab in the usage events.
        /// </summary>
        public string TelemetryName { get; set; }
    }
}
