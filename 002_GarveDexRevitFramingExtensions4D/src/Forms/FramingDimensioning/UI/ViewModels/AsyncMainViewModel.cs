using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The view model of the collapsable main window; the window only holds it as its data context, and no file
    /// names a member of it.
    /// </summary>
    public class AsyncMainViewModel : ViewModelBase
    {
    }
}
