// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An add-in's handler that the host tells of the changes its triggers name.</summary>
    public interface IUpdater
    {
        void Execute(UpdaterData data);
        UpdaterId GetUpdaterId();
        ChangePriority GetChangePriority();
        string GetUpdaterName();
        string GetAdditionalInformation();
    }
}
