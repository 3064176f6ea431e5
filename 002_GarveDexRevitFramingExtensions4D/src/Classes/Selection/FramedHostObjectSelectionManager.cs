using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the framed hosts, and their frames, that the user selected or picks.
    /// </summary>
    public static partial class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// The framed hosts selected (else picked): a host with all its frames, a frame element's host with the
        /// element's frame; one entry a host.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string message = "")
        {
            return GetHostsAndFramesFromStudOrHost(doc, uiDoc, out _, message, false, false, false, false, false);
        }
    }
}
