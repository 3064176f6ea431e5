// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A shared parameter file: its groups of definitions.</summary>
    public partial class DefinitionFile : APIObject
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }
}
