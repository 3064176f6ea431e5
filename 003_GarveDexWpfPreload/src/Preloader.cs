/*
 * Load builds one instance from each of several referenced libraries and discards it, so each
 * library's assembly is loaded into the process, and the type's static setup runs, when Load is
 * called.
 */
using GarveDex.DataAnalytics;
using GarveDex.HelpWindow.ToolTipModlessWindow;
using Microsoft.Xaml.Behaviors.Media;
using GarveDex.TreeListViewControl.TreeListViewCustom;
using GarveDex.Wpf.Common;
using GarveDex.Wpf.Controls;
using GarveDex.Wpf.Extensions;
using GarveDex.Wpf.Styles;

using Ac.WpfControls;

namespace GarveDex.Wpf.Preload;

public static class Preloader
{
    public static void Load()
    {
        new Extensions.WpfStylesPreload();
        new Styles.WpfStylesPreload();
        new Controls.Preload();
        _ = new Common.Preload();
        _ = new IntegerUpDown();

        _ = new TextChangedBehavior();
        _ = new HelpItem();
        _ = new PlaySoundAction();
        // The event that Create returns is discarded, as are the instances above; only making the
        // call counts.
        _ = TelemetryEvent.Create("dummy", "dummy");
    }
}
