using System.Windows.Forms;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Actions
{
    /// <summary>
    /// What framing tells the user about a framed host that it can't act on.
    /// </summary>
    public static partial class FrameActionUtils
    {
        /// <summary>
        /// The layers of the host's type changed since it was framed (a frame's layer is gone), so its frames can't
        /// be updated: the user is told so.
        /// </summary>
        public static void FrameHostStructureChanged(FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageFrameHostStructureChanged") + " (" +
                                             frameHost?.DirectFrameHost?.Id + ")", MessageBoxIcon.Warning);
        }
    }
}
