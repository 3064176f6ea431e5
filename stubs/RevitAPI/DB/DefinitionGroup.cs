// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(string name) { Name = name; }

        public string Name { get; }
        public DefinitionMap Definitions { get; } = new DefinitionMap();
    }
}
