namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A tab of the opening framing node (window, door, opening framing and the joins of two openings), found by its
    /// tag; the tree gives it its caption.
    /// </summary>
    public class CommWindowWidthTab : RuleParameterProviderBase
    {
        public CommWindowWidthTab(string tag, bool isVisible)
        {
            TAG = tag;
            GroupName = tag;
            IsVisible = isVisible;
        }
    }
}
