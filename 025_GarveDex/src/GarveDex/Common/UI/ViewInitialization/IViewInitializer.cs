using System.Windows;

namespace GarveDex.Common.UI.ViewInitialization
{
    /// <summary>
    /// Prepares a window before it is shown, e.g. where it opens.
    /// </summary>
    public interface IViewInitializer
    {
        void InitializeView(Window view);
    }
}
