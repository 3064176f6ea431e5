namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>
    /// A tab of a tree configuration window: its content template is the resource named by TAG.
    /// </summary>
    public interface ITreeViewTabProvider
    {
        object Data { get; }

        string TAG { get; }

        bool IsVisible { get; }
    }
}
