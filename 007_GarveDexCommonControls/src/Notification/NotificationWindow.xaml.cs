/*
 * Code-behind for the notification dialog; it only loads the XAML layout, and
 * NotificationWindowManager supplies its view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace GarveDex.CommonControls.Notification;

/// <summary>
/// Interaction logic for NotificationWindow.xaml
/// </summary>
[SuppressMessage("ReSharper","InconsistentNaming")]
public partial class NotificationWindow
{
    public NotificationWindow()
    {
        InitializeComponent();
    }
}
