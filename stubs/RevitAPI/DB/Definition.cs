// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public abstract partial class Definition : APIObject
    {
        protected Definition(string name) { Name = name; }
        public string Name { get; }
    }
}
