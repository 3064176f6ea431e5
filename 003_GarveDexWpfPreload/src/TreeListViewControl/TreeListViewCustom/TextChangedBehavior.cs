namespace GarveDex.TreeListViewControl.TreeListViewCustom
{
    /// <summary>
    /// The text-changed behaviour of the tree list view's filter box, among the types the preloader loads before
    /// XAML names them.
    /// </summary>
    public class TextChangedBehavior
    {
    }
}
