// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.UI
{
    public enum PostableCommand { LoadFamily }

    /// <summary>Names a command of Revit's own that an add-in posts.</summary>
    public class RevitCommandId
    {
        RevitCommandId(string name) { Name = name; }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId("ID_" + postableCommand);
    }
}
