#nullable enable

using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes;

namespace GarveDex.Revit.FloorPlus.Applications;

/// <summary>
/// A helper class containing shared startup and shutdown logic
/// </summary>
public class DockStartupShutDown
{
    /// <summary>
    /// Perform the startup logic
    /// </summary>
    /// <param name="application">The associated Revit UI controlled application</param>
    public static void OnStartup(UIControlledApplication application) =>
        StartUp.OnStartupBase(application);

    /// <summary>
    /// Perform the shutdown logic
    /// </summary>
    /// <param name="application">The associated Revit UI controlled application</param>
    public static void OnShutdown(UIControlledApplication application) =>
        StartUp.OnShutdownBase(application);
}
