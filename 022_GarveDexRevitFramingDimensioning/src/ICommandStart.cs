using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// A dimensioning command's run, started with the UIApplication it works in.
    /// </summary>
    public interface ICommandStart
    {
        Result Start(UIApplication uiApp);
    }
}
