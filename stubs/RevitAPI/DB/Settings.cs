// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A document's settings: its categories.</summary>
    public partial class Settings : APIObject
    {
        public Categories Categories { get; } = new Categories();
    }
}
