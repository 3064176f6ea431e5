using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Joins the openings of a host that stand so close that they are framed as one. The frame generator of this
    /// build frames each opening on its own, so it joins none.
    /// </summary>
    public static class JoinedOpeningManager
    {
        public static void AutoJoinFrameHostOpenings(FramingHost frameHost, UIDocument uiDoc)
        {
        }
    }
}
