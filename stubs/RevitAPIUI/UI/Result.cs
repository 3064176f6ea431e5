// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }
}
