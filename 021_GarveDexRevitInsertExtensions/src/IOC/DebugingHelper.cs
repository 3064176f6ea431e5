using Autodesk.Revit.DB;

namespace GarveDex.Revit.InsertExtensions.IOC;

/// <summary>
/// The project document that details in links are placed in.
/// </summary>
public static class DebugingHelper
{
    public static Document CurrentDocument { get; set; }
}
