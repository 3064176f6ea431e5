// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>How copying between documents treats types of the same name.</summary>
    public class CopyPasteOptions
    {
    }
}
