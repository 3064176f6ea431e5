// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A kind of change that triggers an updater.</summary>
    public class ChangeType
    {
        internal ChangeType(string name) { Name = name; }

        internal string Name { get; }
    }
}
