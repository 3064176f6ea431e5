using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// The window that lists the checks of the frames (cCheckWallFramings), refreshed after framing where it is open.
    /// This build does not hold the window, so none is ever open and there is nothing to refresh.
    /// </summary>
    public static class CheckWallFramingsForm
    {
        public static void RefreshWallframingsForm(Document doc)
        {
        }
    }
}
