// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
// Declared here by hostui for the RevitAPIUI stand-in (a pick the user cancels); the owner of the type writes the rest.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : System.Exception
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}
