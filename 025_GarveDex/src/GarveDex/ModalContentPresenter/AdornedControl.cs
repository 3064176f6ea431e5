using System.Windows.Controls;

namespace GarveDex.ModalContentPresenter
{
    /// <summary>
    /// Holds the content of a window over which a loading indicator can be laid.
    /// </summary>
    public class AdornedControl : ContentControl
    {
    }
}
