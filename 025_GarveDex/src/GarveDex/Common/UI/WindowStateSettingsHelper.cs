using System.Windows;

namespace GarveDex.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Opens the window centred on the mouse pointer, kept inside the working area of the screen.
        /// </summary>
        public static void SetFormLocationByMouse(this Window window)
        {
            System.Drawing.Point mouse = System.Windows.Forms.Control.MousePosition;
            double width = double.IsNaN(window.Width) ? window.MinWidth : window.Width;
            double height = double.IsNaN(window.Height) ? window.MinHeight : window.Height;
            Rect area = SystemParameters.WorkArea;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = System.Math.Max(area.Left, System.Math.Min(mouse.X - width / 2, area.Right - width));
            window.Top = System.Math.Max(area.Top, System.Math.Min(mouse.Y - height / 2, area.Bottom - height));
        }
    }
}
