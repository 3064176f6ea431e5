// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A type of a family document.</summary>
    public partial class FamilyType : APIObject
    {
        public FamilyType(string name) { Name = name; }

        public string Name { get; }
    }
}
