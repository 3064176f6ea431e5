/*
 * Names the ways a panel can place spacing around its items.
 */
using System.Windows;

namespace GarveDex.Wpf.Controls.CustomControls.Panels
{
    public enum SpacingMode
    {
        None,
        Uniform,
        BetweenItemsOnly,
        StartAndEndOnly
    }
}
