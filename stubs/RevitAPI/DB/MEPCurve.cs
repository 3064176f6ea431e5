// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A duct, pipe, conduit or cable tray; the host gives its connectors.</summary>
    public partial class MEPCurve : HostObject
    {
        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();
    }
}
