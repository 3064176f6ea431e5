/*
 * Plain property bag the notification window binds to; the manager sets every value before
 * display, and with no change notifications later edits would not reach the view.
 */
using System.Windows;
using System.Windows.Input;

namespace GarveDex.CommonControls.Notification;

public class NotificationWindowVm
{
    public string MainTitle
    {
        get; set;
    }

    public string Title2ndBordered
    {
        get; set;
    }

    public string Content
    {
        get; set;
    }

    public string ContentButton1
    {
        get; set;
    }

    public string ContentButton2
    {
        get; set;
    }

    public ICommand CommandButton1
    {
        get; set;
    }

    public ICommand CommandButton2
    {
        get; set;
    }

    /// <summary>
    /// Both warning banners start collapsed; the manager turns on only the red one.
    /// </summary>
    public Visibility RedWarningVisibility
    {
        get; set;
    } = Visibility.Collapsed;

    public Visibility YellowWarningVisibility
    {
        get; set;
    } = Visibility.Collapsed;
}
