/*
 * Lists the two axes along which a panel can scroll.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;

namespace GarveDex.Wpf.Controls.CustomControls.Panels
{
    public enum ScrollDirection
    {
        Vertical,
        Horizontal
    }
}
