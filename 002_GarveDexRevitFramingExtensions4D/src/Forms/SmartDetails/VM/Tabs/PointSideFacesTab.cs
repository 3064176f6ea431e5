/*
 * Sets up the point side faces tab exactly as the end faces tab is set up, differing only in its
 * tag and image. Construction forwards the four delegates unchanged to
 * MouseMoveChangeImageTabBase, and the tag and image are set only after that.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Wpf.Extensions;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using System;
using System.Runtime.InteropServices;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointSideFacesTab : MouseMoveChangeImageTabBase
    {
        public PointSideFacesTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
                   WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
                   WeakFunc<bool> canAddTab,
                   WeakFunc<bool> canRemoveTab)
: base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            TAG = "PointSideFacesTab";
            // The localized variant of PointSideFacesTree_Tab1_2D_X.png must exist as a resource
            // under the returned name for this URI to resolve.
            TabInnerImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("PointSideFacesTree_Tab1_2D_X.png");
        }

        /// <summary>
        /// Native GDI DeleteObject import, declared the same way as on the end faces tab.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
