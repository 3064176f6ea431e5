// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>Ends the temporary hiding: what was hidden for the while shows again.</summary>
        public void DisableTemporaryViewMode(TemporaryViewMode mode) => _temporaryHiddenIds.Clear();
    }
}
