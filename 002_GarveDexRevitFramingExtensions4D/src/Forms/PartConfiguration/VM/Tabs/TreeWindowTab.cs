/*
 * A plain tree view tab that takes its caption and tag from the caller and, unlike the picture
 * tabs, sets no images.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class TreeWindowTab : TreeViewTabProviderBase
    {
        public TreeWindowTab(string displayName, string tag)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
