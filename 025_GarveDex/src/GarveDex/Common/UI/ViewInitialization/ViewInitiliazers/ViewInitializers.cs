using System.Windows;

namespace GarveDex.Common.UI.ViewInitialization.ViewInitiliazers
{
    /// <summary>
    /// Leaves the window as its XAML makes it.
    /// </summary>
    public class EmptyViewInitializer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
        }
    }

    /// <summary>
    /// Opens the window in the middle of the screen.
    /// </summary>
    public class CenterScreenViewPositionInitalizer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }

    /// <summary>
    /// Opens the window at the mouse pointer, inside the working area of the screen.
    /// </summary>
    public class ViewPositionInitializer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
            view.SetFormLocationByMouse();
        }
    }
}
